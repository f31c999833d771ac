/*
 * Calls GameManager.WorldReset from Start and ends at once. The constructor looks up the
 * UIEndingSave menu and subscribes HandleOnCloseMenu to its BasicMenuController close event. As a
 * result, constructing an instance goes through UIManager, and each instance adds one handler to
 * that menu.
 */
using UnityEngine;

public class EventCommandWorldReset : EventCommand
{
    public int type;
    public int troopID;
    public int variableIndex;
    public bool canEscaoe;
    public bool canLose;

    public EventCommandWorldReset()
    {

        var menu = Singleton<UIManager>.instance.GetMenu("UIEndingSave");
        var controller = menu.GetComponent<BasicMenuController>();
        controller.OnCloseMenu += HandleOnCloseMenu;

    }

    private void HandleOnCloseMenu()
    {
        isEnded = true;
    }

    public override void SetCommandData(EventCommandData data)
    {

    }

    public void FadeIn()
    {
        var fade = Singleton<ScreenEffectManager>.instance.eventFade;
        fade.fadeTime = 1;
        fade.FadeIn();
        
    }

    public override void Start()
    {

        GameManager.WorldReset();

        isEnded = true;
    }

    public override void Update()
    {
        if (isEnded)
            return;

    }
}
