/*
 * While auto is set and the required state is present, spawns value of item itemID at the owner's
 * position each time the inherited timer expires. The timer restarts on every enable.
 */
using UnityEngine;

public class PassiveSkillCreateItem : PassiveSkill {
    public int itemID;
    public int value = 1;
    public bool onEvent;
    public bool auto;
    public string needState;
    public bool isNeedStateActivated
    {
        get
        {
            if (needState == string.Empty)
                return true;
            return characterBehavior.IsContainsStateEffect(needState);
        }
    }

    void Start() {
    }

    void OnEnable() {
        time.StartTimer();
    }

    void Update() {
        if(auto == false)
            return;

        if(!isNeedStateActivated)
            return;

        // Without the required state the timer is not advanced, so it pauses rather than resets.
        time.UpdateTimer();
        if(time.isFinished) {
            BattleManager.GetItem(characterBehavior.transform.position, itemID, value, onEvent);
            time.StartTimer();
        }
    }
}
