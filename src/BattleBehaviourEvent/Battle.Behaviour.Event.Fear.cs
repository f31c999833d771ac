/*
 * Fear event: after the shared start, each update steers the motor along an axis pointing away
 * from the target and advances the event timer, doing nothing once the event is finished.
 */
using UnityEngine;

namespace BattleBehaviourEvent
{
    public static class Fear
    {
        public static void Start(BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData)
        {
            Utility.StartBehaviourEvent(battleBehaviour, eventData);
        }

        public static void Update(BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData)
        {
            if (battleBehaviour.isFinishedBehaviourEvent)
            {
                return;
            }
            Utility.SetAwayFromTargetAxis(battleBehaviour);
            battleBehaviour.behavior.motor.Move(battleBehaviour.axis);
            Utility.UpdateTimer(battleBehaviour, eventData);
        }
    }
}
