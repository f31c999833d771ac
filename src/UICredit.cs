/*
 * Handles a credits menu: on enable it disables menu input and sets isUsingItem, then re-enables
 * both after 0.1 seconds through a delayed invoke. Selections arriving while isUsingItem is set
 * are ignored, and choosing the item named "Return" goes back to the parent menu.
 */
using UnityEngine;

public class UICredit : MonoBehaviour
{
    public UIBasicMenu menu;

    public bool isUsingItem;

    // Use this for initialization
    void Start()
    {
        menu.OnUseSelectItem += OnUseSelectItem;
    }

    private void OnEnable()
    {
        isUsingItem = true;
        menu.menu.isEnabled = false;
        // The string must match the EnableDelay method name, since Invoke looks the method up by
        // name.
        Invoke("EnableDelay", 0.1f);
    }
    private void OnDesable()
    {
        if (IsInvoking("EnableDelay"))
        {
            CancelInvoke("EnableDelay");
        }
    }

    private void EnableDelay()
    {
        isUsingItem = false;
        menu.menu.isEnabled = true;
    }

    private void EndMenu()
    {
        gameObject.SetActive(false);
        isUsingItem = false;
    }

    private void OnUseSelectItem(UIMenuItem obj)
    {
        Debug.Log("Use Item");

        if (isUsingItem)
        {
            return;
        }

        if (obj.name == "Return")
        {
            Debug.Log("Return");
            menu.ChangeToPrentMenu();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
