/*
 * Runs the new-game screen. The menu ignores input for 0.1 s after each enable, and the menu
 * controller is disabled while the name field has focus. Using "NewGame" starts a game with the
 * typed name and hides the screen after one fade time.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINewGame : MonoBehaviour
{
    public UIBasicMenu          menu;
	public BasicMenuController	controller;

    public tk2dUITextInput		textInput;
	public InputField 			inputField;

    
    // Use this for initialization
    void OnEnable()
    {
        // Both flags block UseItem until EnableDelay runs 0.1 s later.
        isUsingItem = true;
        menu.menu.isEnabled = false;
        Invoke("EnableDelay", 0.1f);
    }
    void OnDisable()
    {
        // A pending EnableDelay is cancelled so it cannot re-enable the menu while the screen is
        // hidden.
        if (IsInvoking("EnableDelay"))
        {
            CancelInvoke("EnableDelay");
        }
    }
    void EnableDelay()
    {
        isUsingItem = false;
        menu.menu.isEnabled = true;
    }
    
    private void EndMenu()
    {        
		gameObject.SetActive(false);
        isUsingItem = false;
    }
    

    // Use this for initialization
    void Start()
    {
        menu.OnUseSelectItem += UseItem;
    }

    private void UseItem(UIMenuItem item)
    {
        if (item == null)
        {
            return;
        }
        if (!menu.isEnabled
         || isUsingItem)
        {
            return;
        }
        
		if (item.name == "NewGame" )
		{
			StartNewGame(inputField.text);
		}
    }
    
    void Update()
    {
		// Menu navigation is switched off while the name field is focused, so typed keys do not
		// move the cursor.
		controller.isEnabled = !inputField.isFocused;
    }
	
    private bool isUsingItem;

    public void StartNewGame(string name)
    {
        Singleton<GameManager>.instance.NewGame(name);
		// Input stays blocked until EndMenu deactivates the object after the screen fade time.
		menu.menu.isEnabled = false;
        isUsingItem = true;

        float t = Singleton<ScreenEffectManager>.instance.fadeTime;
        Invoke("EndMenu", t);
    }
}
