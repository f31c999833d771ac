/*
 * Turns player input into calls on a TileMapCharacterController: Rewired button events for use,
 * action, menu, state view and quick potion, and ControllerManager events for the four directions.
 * Most handlers first check isActivated and whether an event is running. While an event runs, the
 * confirming buttons pass input to the event manager instead. Holding use or action charges the
 * controller's activate point, and fresh presses and releases reset it with a code. Direction
 * presses choose between step, turn and plain moves, and can switch the controller to directional
 * movement once arrowPower passes a threshold.
 */
using UnityEngine;
using System.Collections.Generic;
using Rewired;
using DarkTonic.MasterAudio;

public class PlayerChacterController : MonoBehaviour
{
    public TileMapCharacterController controller;
    /// <summary>
    /// In turn mode, left and right rotate by 90 degrees, up moves forward and down moves backward.
    /// </summary>
    public bool turnType;
    /// <summary>
    /// Makes left and right call the controller's step methods; up and down ignore this flag.
    /// </summary>
    public bool stepMove;
    /// <summary>
    /// Time built up while a direction is held with directional movement enabled; every direction
    /// release sets it back to 0.
    /// </summary>
    public float arrowPower;
    public float directionalNeedPower = 0.5f;
    /// <summary>
    /// Once directional movement is active, a direction press moves forward instead of toward the
    /// pressed direction.
    /// </summary>
    public bool simpleDirectionalMove;
    [SerializeField] private bool _isEnabled;
    public bool isEnabled { get { return _isEnabled; } set { _isEnabled = value; } }
    /// <summary>
    /// Added to the controller's activate point on each held-button event for use and action.
    /// </summary>
    public float actionValue = 1.0f;
    public List<DisablePlayerControll> disableList;

    public string usePotionSound;
    public int playerID;

    /// <summary>
    /// Ignores an entry already in the list, so one RemoveDisable clears a disabler. Input returns
    /// only when the list is empty.
    /// </summary>
    public void AddDisable(DisablePlayerControll disable)
    {
        if (disableList.Exists(d => d == disable))
        {
            return;
        }
        disableList.Add(disable);
    }

    public void RemoveDisable(DisablePlayerControll disable)
    {
        disableList.Remove(disable);
    }

    void Move(InputActionEventData data)
    {
    }

    /// <summary>
    /// Releasing use ends a charge by resetting the activate point with 0, unless an event is
    /// running.
    /// </summary>
    void UseRelease(InputActionEventData data)
    {
        if (EventManager.isRunEvent)
        {
            return;
        }
        controller.ResetActivatePoint(0);
    }

    /// <summary>
    /// Registered for ButtonPressed, so it adds actionValue on each update while the button stays
    /// down.
    /// </summary>
    void UsePress(InputActionEventData data)
    {
        if (EventManager.isRunEvent)
        {
            return;
        }
        controller.AddActivatePoint(actionValue);
    }

    /// <summary>
    /// A fresh press either forwards to the running event or resets the activate point with 1 and
    /// asks the controller to use what it faces. isActivated is checked first, so a gated player
    /// cannot advance an event either.
    /// </summary>
    void Use(InputActionEventData data)
    {
        if (!isActivated) { return; }
        if (EventManager.isRunEvent)
        {
            Singleton<EventManager>.instance.SendMessageToEvent();
            return;
        }
        controller.ResetActivatePoint(1);
        controller.Use();
    }

    void Menu(InputActionEventData data)
    {
        if (!isActivated) { return; }
        // Opens the main menu only outside events, and only when the activate point of the
        // GameManager's player controller is exactly 0, so a press during a charge does nothing.
        if (!EventManager.isRunEvent)
        {
            if (Singleton<GameManager>.instance.player.controller.activatePoint == 0.0f)
            {
                Singleton<UIManager>.instance.OpenMenu("UIMainMenu");
            }
        }
    }

    void ActionRelease(InputActionEventData data)
    {
        if (EventManager.isRunEvent)
        {
            return;
        }
        controller.ResetActivatePoint(0);
    }

    void ActionPress(InputActionEventData data)
    {
        if (EventManager.isRunEvent)
        {
            return;
        }
        controller.AddActivatePoint(actionValue);
    }

    /// <summary>
    /// Same flow as Use, but it resets with 2 and refuses some targets: a target named "spiderweb"
    /// needs Exists(488) to be true, and one named "bigspiderweb" needs Count(488) to be at least
    /// 2.
    /// </summary>
    void Action(InputActionEventData data)
    {
        if (!isActivated) { return; }
        if (EventManager.isRunEvent)
        {
            Singleton<EventManager>.instance.SendMessageToEvent();
            return;
        }

        EventObject target = controller.targetEventObject;
        if (target != null && target.eventName == "spiderweb")
        {
            if (!Singleton<ItemManager>.instance.itemInventory.Exists(488))
            {
                return;
            }
        }
        var spider = Singleton<ItemManager>.instance.itemInventory.Count(488);
        if (target != null && target.eventName == "bigspiderweb")
        {
            if (spider < 2)
            {
                return;
            }
        }

        controller.ResetActivatePoint(2);
        controller.Use();
    }

    /// <summary>
    /// Opens the state view before trying the potion, so the view appears even when no potion is
    /// held or health is full.
    /// </summary>
    void UsePotion(InputActionEventData data)
    {
        if (!isActivated) { return; }
        if (EventManager.isRunEvent) { return; }
        ViewPlayerState();
        UsePotion();
    }
    /// <summary>
    /// Returns without sound when there is no potion entry or health is already full. Otherwise it
    /// heals through PlayerManager.Healing with 0.51 and the Item type, and spends a potion only
    /// when that call returns non-zero.
    /// </summary>
    void UsePotion()
    {
        var inventory = Singleton<ItemManager>.instance.itemInventory.GetInventoryData("potion");

        if (inventory == null)
        {
            return;
        }

        Singleton<PlayerManager>.instance.InitializeState();

        if (PlayerManager.isFullHealth)
        {
            return;
        }

        int lps = PlayerManager.Healing(.51f, BattleManager.HealingType.Item);

        if (lps != 0)
        {
            // ChangeItem with -1 removes one potion, and the returned change is reported through
            // GameManager.OnChangeInfo.
            var change = Singleton<ItemManager>.instance.itemInventory.ChangeItem(inventory.itemID, -1);

            GameManager.OnChangeInfo(change);

        }

        // Plays even when Healing returned 0 and nothing was spent.
        MasterAudio.PlaySound(usePotionSound);

    }

    /// <summary>
    /// Forwards to a running event like Use does; otherwise it opens the player state view.
    /// </summary>
    void ViewState(InputActionEventData data)
    {
        if (!isActivated) { return; }
        if (EventManager.isRunEvent)
        {
            Singleton<EventManager>.instance.SendMessageToEvent();
            return;
        }
        ViewPlayerState();
    }

    /// <summary>
    /// Subscribes the direction handlers to ControllerManager and the button handlers to Rewired
    /// player 0, and OnDestroy undoes each subscription. Use and Action each get three handlers:
    /// just pressed, held and just released.
    /// </summary>
    void Awake()
    {
        Player player = ReInput.players.GetPlayer(0);

        Singleton<ControllerManager>.instance.OnLeftPress += HandleOnLeftPress;
        Singleton<ControllerManager>.instance.OnRightPress += HandleOnRightPress;
        Singleton<ControllerManager>.instance.OnDownPress += HandleOnDownPress;
        Singleton<ControllerManager>.instance.OnUpPress += HandleOnUpPress;
        Singleton<ControllerManager>.instance.OnUpRelease += HandleOnUpRelease;
        Singleton<ControllerManager>.instance.OnDownRelease += HandleOnDownRelease;
        Singleton<ControllerManager>.instance.OnLeftRelease += HandleOnLeftRelease;
        Singleton<ControllerManager>.instance.OnRightRelease += HandleOnRightRelease;

        player.AddInputEventDelegate(Use, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "Use");
        player.AddInputEventDelegate(UsePress, UpdateLoopType.Update, InputActionEventType.ButtonPressed, "Use");
        player.AddInputEventDelegate(UseRelease, UpdateLoopType.Update, InputActionEventType.ButtonJustReleased, "Use");
        player.AddInputEventDelegate(Menu, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "Menu");
        player.AddInputEventDelegate(Action, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "Action");
        player.AddInputEventDelegate(ActionPress, UpdateLoopType.Update, InputActionEventType.ButtonPressed, "Action");
        player.AddInputEventDelegate(ActionRelease, UpdateLoopType.Update, InputActionEventType.ButtonJustReleased, "Action");
        player.AddInputEventDelegate(ViewState, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "View State");
        player.AddInputEventDelegate(UsePotion, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "Quick Use");
    }

    /// <summary>
    /// Both sources are checked before unsubscribing, so teardown still works after the singleton
    /// is gone or Rewired is not ready.
    /// </summary>
    void OnDestroy()
    {
        if (Singleton<ControllerManager>.instance != null)
        {
            Singleton<ControllerManager>.instance.OnLeftPress -= HandleOnLeftPress;
            Singleton<ControllerManager>.instance.OnRightPress -= HandleOnRightPress;
            Singleton<ControllerManager>.instance.OnDownPress -= HandleOnDownPress;
            Singleton<ControllerManager>.instance.OnUpPress -= HandleOnUpPress;
            Singleton<ControllerManager>.instance.OnUpRelease -= HandleOnUpRelease;
            Singleton<ControllerManager>.instance.OnDownRelease -= HandleOnDownRelease;
            Singleton<ControllerManager>.instance.OnLeftRelease -= HandleOnLeftRelease;
            Singleton<ControllerManager>.instance.OnRightRelease -= HandleOnRightRelease;
        }
        if (ReInput.isReady)
        {
            Player player = ReInput.players.GetPlayer(0);
            player.RemoveInputEventDelegate(Use);
            player.RemoveInputEventDelegate(UsePress);
            player.RemoveInputEventDelegate(UseRelease);
            player.RemoveInputEventDelegate(Menu);
            player.RemoveInputEventDelegate(Action);
            player.RemoveInputEventDelegate(ActionPress);
            player.RemoveInputEventDelegate(ActionRelease);
            player.RemoveInputEventDelegate(ViewState);
            player.RemoveInputEventDelegate(UsePotion);
        }
    }

    /// <summary>
    /// Any direction release clears arrowPower and turns directional movement off, even if another
    /// direction is still held. The other three release handlers do the same.
    /// </summary>
    private void HandleOnUpRelease()
    {
        arrowPower = 0;
        controller.activeDirectionalMove = false;
    }

    private void HandleOnDownRelease()
    {
        arrowPower = 0;
        controller.activeDirectionalMove = false;
    }

    private void HandleOnLeftRelease()
    {
        arrowPower = 0;
        controller.activeDirectionalMove = false;
    }

    private void HandleOnRightRelease()
    {
        arrowPower = 0;
        controller.activeDirectionalMove = false;
    }

    void Start()
    {
    }

    void Update()
    {
        Player player = ReInput.players.GetPlayer(0);

        Vector2 vector = player.GetAxis2D("Move Horizontal", "Move Vertical");
    }

    /// <summary>
    /// Most input handlers read this first. Input acts only after the battle has ended, with no
    /// fade running, no disabler listed and no return to title pending.
    /// </summary>
    public bool isActivated
    {
        get
        {
            if (!isEnabled)
            {
                return false;
            }

            if (!gameObject.activeSelf)
            {
                return false;
            }

            if (controller == null)
            {
                return false;
            }

            if (!controller.gameObject.activeSelf)
            {
                return false;
            }

            if (disableList.Count != 0)
            {
                return false;
            }

            if (!Singleton<BattleManager>.instance.isEnded)
            {
                return false;
            }

            if (Singleton<ScreenEffectManager>.instance.fade.isFading)
            {
                return false;
            }
            if (Singleton<ScreenEffectManager>.instance.eventFade.isFading)
            {
                return false;
            }

            if (GameManager.isInvokeGotoTitle)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// The parameterless handlers from here repeat the steps of Menu, Use, UseRelease, UsePress,
    /// Action, UsePotion and ViewState without the Rewired event argument.
    /// </summary>
    void HandleOnMenu()
    {
        if (!isActivated) { return; }
        if (!EventManager.isRunEvent)
        {
            if (Singleton<GameManager>.instance.player.controller.activatePoint == 0.0f)
            {
                Singleton<UIManager>.instance.OpenMenu("UIMainMenu");
            }
        }
    }

    void HandleOnUse()
    {
        if (!isActivated) { return; }
        if (EventManager.isRunEvent)
        {
            Singleton<EventManager>.instance.SendMessageToEvent();
            return;
        }
        controller.ResetActivatePoint(1);
        controller.Use();
    }


    void HandleOnUseRelease()
    {
        if (EventManager.isRunEvent)
        {
            return;
        }
        controller.ResetActivatePoint(0);
    }

    void HandleOnUsePress()
    {
        if (EventManager.isRunEvent)
        {
            return;
        }
        controller.AddActivatePoint(actionValue);
    }

    void HandleOnUse2()
    {
        if (!isActivated) { return; }
        if (EventManager.isRunEvent)
        {
            Singleton<EventManager>.instance.SendMessageToEvent();
            return;
        }

        EventObject target = controller.targetEventObject;
        if (target != null && target.eventName == "spiderweb")
        {
            if (!Singleton<ItemManager>.instance.itemInventory.Exists(488))
            {
                return;
            }
        }
        var spider = Singleton<ItemManager>.instance.itemInventory.Count(488);
        if (target != null && target.eventName == "bigspiderweb")
        {
            if (spider < 2)
            {
                return;
            }
        }

        controller.ResetActivatePoint(2);
        controller.Use();
    }

    void HandleOnUsePotion()
    {
        if (!isActivated) { return; }
        if (EventManager.isRunEvent) { return; }
        ViewPlayerState();
        UsePotion();
    }

    /// <summary>
    /// These three act on the GameManager's player controller rather than the controller field:
    /// they toggle, set or clear its through flag.
    /// </summary>
    void HandleOnPlayerThroughToggle()
    {
        Singleton<GameManager>.instance.player.controller.through = !Singleton<GameManager>.instance.player.controller.through;
    }

    void HandleOnPlayerThrough()
    {
        Singleton<GameManager>.instance.player.controller.through = true;
    }

    void HandleOnPlayerThroughRelease()
    {
        Singleton<GameManager>.instance.player.controller.through = false;
    }

    public void ViewPlayerState()
    {
        PlayerManager.uiPlayerSate.isOpen = true;
    }

    void HandleOnPlayerState()
    {
        if (!isActivated) { return; }
        if (EventManager.isRunEvent)
        {
            Singleton<EventManager>.instance.SendMessageToEvent();
            return;
        }
        ViewPlayerState();
    }

    void HandleOnUse2Release()
    {
        if (EventManager.isRunEvent)
        {
            return;
        }
        controller.ResetActivatePoint(0);
    }

    void HandleOnUse2Press()
    {
        if (EventManager.isRunEvent)
        {
            return;
        }
        controller.AddActivatePoint(actionValue);
    }

    /// <summary>
    /// Has an effect only in turn mode without step mode, where it rotates left by 90 degrees;
    /// HandleOnRight mirrors it.
    /// </summary>
    void HandleOnLeft()
    {
        if (!isActivated) { return; }
        if (EventManager.isRunEvent) { return; }
        if (stepMove) { return; }
        if (turnType)
        {
            controller.TurnLeft90();
            return;
        }
    }

    void HandleOnRight()
    {
        if (!isActivated) { return; }
        if (EventManager.isRunEvent) { return; }
        if (stepMove) { return; }
        if (turnType)
        {
            controller.TurnRight90();
            return;
        }
    }

    /// <summary>
    /// Each direction press first drops a pending activate charge, before isActivated is checked,
    /// so moving cancels a held use or action even while input is gated.
    /// </summary>
    void HandleOnLeftPress()
    {
        if (controller.activatePoint != 0.0f)
        {
            controller.ResetActivatePoint(0);
        }
        if (!isActivated) { return; }
        if (EventManager.isRunEvent) { return; }

        // Recorded before the mode branches, so step and turn presses also update the move
        // direction.
        controller.moveDirectional = Direction.Left;

        if (stepMove) { controller.StepLeft(); return; }
        if (turnType) { return; }

        // With directional movement enabled, each press adds Time.deltaTime to arrowPower until
        // the total passes directionalNeedPower. If the press fires every frame, the default 0.5
        // is passed after about half a second. From then on activeDirectionalMove is on: simple
        // mode moves forward, and otherwise the press still falls through to the plain move below.
        if (controller.useDirectionalMove)
        {
            if (arrowPower <= directionalNeedPower)
            {
                arrowPower += 1.0f * Time.deltaTime;
                
            }
            else
            {
                controller.activeDirectionalMove = true;
                if (simpleDirectionalMove)
                {
                    controller.MoveForward();
                    return;
                }
                
            }
        }

        controller.MoveLeft(false);
    }

    void HandleOnRightPress()
    {
        if (controller.activatePoint != 0.0f)
        {
            controller.ResetActivatePoint(0);
        }
        if (!isActivated) { return; }
        if (EventManager.isRunEvent) { return; }
        
        controller.moveDirectional = Direction.Right;

        if (stepMove) { controller.StepRight(); return; }
        if (turnType) { return; }

        if (controller.useDirectionalMove)
        {
            if (arrowPower <= directionalNeedPower)
            {
                arrowPower += 1.0f * Time.deltaTime;

            }
            else
            {
                controller.activeDirectionalMove = true;
                if (simpleDirectionalMove)
                {
                    controller.MoveForward();
                    return;
                }
            }
        }

        controller.MoveRight(false);
    }

    void HandleOnDownPress()
    {
        if (controller.activatePoint != 0.0f)
        {
            controller.ResetActivatePoint(0);
        }
        if (!isActivated) { return; }
        if (EventManager.isRunEvent) { return; }

        controller.moveDirectional = Direction.Down;

        // Down and up ignore stepMove; in turn mode down moves backward, as up moves forward in
        // HandleOnUpPress.
        if (turnType) { controller.MoveBackward(); return; }

        if (controller.useDirectionalMove)
        {
            if (arrowPower <= directionalNeedPower)
            {
                arrowPower += 1.0f * Time.deltaTime;
                
            }
            else
            {
                controller.activeDirectionalMove = true;
                if (simpleDirectionalMove)
                {
                    controller.MoveForward();
                    return;
                }

            }
        }

        controller.MoveDown(false);
    }

    void HandleOnUpPress()
    {
        if (controller.activatePoint != 0.0f)
        {
            controller.ResetActivatePoint(0);
        }
        if (!isActivated) { return; }
        if (EventManager.isRunEvent) { return; }

        controller.moveDirectional = Direction.Up;

        if (turnType) { controller.MoveForward(); return; }

        if (controller.useDirectionalMove)
        {
            if (arrowPower <= directionalNeedPower)
            {
                arrowPower += 1.0f * Time.deltaTime;

            }
            else
            {
                controller.activeDirectionalMove = true;
                if (simpleDirectionalMove)
                {
                    controller.MoveForward();
                    return;
                }
            }
        }

        controller.MoveUp(false);
    }

    /// <summary>
    /// Flips the static pause flag without checking isActivated or running events.
    /// </summary>
    void HandleOnPause()
    {
        GameManager.isPause = !GameManager.isPause;
    }
}
