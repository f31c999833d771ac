/*
 * Scripted dragon movement for battle behaviour events. Start picks a timer length for each
 * behaviour type, resets the sprite rotation and usually records the current local position.
 * Update then advances that timer each frame and eases rotation and position from the recorded or
 * fixed start points, finishing the event when the timer ends. Start must run before Update,
 * because Move, Out, Stun and Wake ease from the position Start stored. Branches test the motor's
 * facing direction, and a dragon facing Right is treated as entering from the left edge.
 */
using System;
using UnityEngine;

namespace BattleBehaviourEvent
{
    public static class Dragon
    {
        /// <summary>
        /// Three height presets one unit apart, from high (3) down to low (1).
        /// </summary>
        public static float heightPosition
        {
            get
            {
                return 3f;
            }
        }

        public static float middlePosition
        {
            get
            {
                return 2f;
            }
        }

        public static float lowPosition
        {
            get
            {
                return 1f;
            }
        }

        /// <summary>
        /// Each off-screen start point sits 3.35 units outside its resting point (-4.35 against -1,
        /// and 14.35 against 11), and both pairs are mirrored about x = 5.
        /// </summary>
        public static Vector3 leftStartPosition
        {
            get
            {
                return new Vector3(-4.35f, 0f, 0f);
            }
        }

        public static Vector3 leftPosition
        {
            get
            {
                return new Vector3(-1f, 0f, 0f);
            }
        }

        public static Vector3 rightStartPosition
        {
            get
            {
                return new Vector3(14.35f, 0f, 0f);
            }
        }

        public static Vector3 rightPosition
        {
            get
            {
                return new Vector3(11f, 0f, 0f);
            }
        }

        /// <summary>
        /// All three angles are 0, so every rotation ease in Update goes from 0 to 0 and the sprite
        /// stays level. A nonzero moveAngle would end Move and In tilted by minus that amount, and
        /// Out, Stun and Wake by plus that amount.
        /// </summary>
        public static float startAngle
        {
            get
            {
                return 0f;
            }
        }

        public static float moveAngle
        {
            get
            {
                return 0f;
            }
        }

        public static float outAngle
        {
            get
            {
                return 0f;
            }
        }

        public static void Start(BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData)
        {
            #region Action

            // Each type sets a timer duration and starts it before any positioning. A type with no
            // case here, such as Breath, leaves the timer untouched but still reaches the shared
            // start call below.
            string behaviourType = eventData.behaviourType;
            switch (behaviourType)
            {
                case "Move":
                    {
                        battleBehaviour.behaviourTimer.time = 1f;
                        battleBehaviour.behaviourTimer.StartTimer();
                        battleBehaviour.behavior.characterSprite.sprite.transform.localEulerAngles = new Vector3(0f, 0f, startAngle);
                        // Move, Out, Stun and Wake ease from this stored local position in Update.
                        // It has to be captured once here, because reading it each frame would
                        // drag the start point along with the dragon.
                        battleBehaviour.startPosition = battleBehaviour.transform.localPosition;
                        break;
                    }
                case "In":
                    {
                        battleBehaviour.behaviourTimer.time = 1f;
                        battleBehaviour.behaviourTimer.StartTimer();
                        battleBehaviour.behavior.characterSprite.sprite.transform.localEulerAngles = new Vector3(0f, 0f, startAngle);
                        // In ignores wherever the dragon was and snaps it off-screen at the
                        // event's height. It is placed on the left when facing Right so it flies
                        // in rightward, and on the right otherwise.
                        Vector3 b = new Vector3(0f, eventData.height, 0f);
                        if (battleBehaviour.behavior.motor.direction == Direction.Right)
                        {
                            battleBehaviour.transform.localPosition = leftStartPosition + b;
                        }
                        else
                        {
                            battleBehaviour.transform.localPosition = rightStartPosition + b;
                        }
                        break;
                    }
                case "Out":
                    {
                        battleBehaviour.behaviourTimer.time = 1f;
                        battleBehaviour.behaviourTimer.StartTimer();
                        battleBehaviour.behavior.characterSprite.sprite.transform.localEulerAngles = new Vector3(0f, 0f, outAngle);
                        battleBehaviour.startPosition = battleBehaviour.transform.localPosition;
                        break;
                    }
                case "Stun":
                    {
                        battleBehaviour.behaviourTimer.time = 0.5f;
                        battleBehaviour.behaviourTimer.StartTimer();
                        battleBehaviour.behavior.characterSprite.sprite.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                        battleBehaviour.startPosition = battleBehaviour.transform.localPosition;
                        break;
                    }
                case "Wake":
                    {
                        battleBehaviour.behaviourTimer.time = 0.5f;
                        battleBehaviour.behaviourTimer.StartTimer();
                        battleBehaviour.behavior.characterSprite.sprite.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                        battleBehaviour.startPosition = battleBehaviour.transform.localPosition;
                        break;
                    }
            }

            #endregion

            // The shared start step runs after the per-type setup, whatever the type.
            Utility.StartBehaviourEvent(battleBehaviour, eventData);
        }

        public static void Update(BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData)
        {
            // The timer is advanced before t is read, so the ease uses this frame's progress and
            // isFinished can become true on this same call.
            battleBehaviour.behaviourTimer.UpdateTimer();
            float t = battleBehaviour.behaviourTimer.t;

            #region Action

            string behaviourType = eventData.behaviourType;
            switch (behaviourType)
            {
                case "Move":
                    {
                        float num2 = Easer.Ease(EaserEase.InSine, startAngle, startAngle - moveAngle, t);
                        battleBehaviour.behavior.characterSprite.sprite.transform.localEulerAngles = new Vector3(0f, 0f, num2);
                        Vector3 vector = Vector3.zero;
                        Vector3 vector2 = Vector3.zero;
                        // The target is relative to the stored start. Horizontal is added along
                        // the facing direction, and height is added to y rather than set as an
                        // absolute height.
                        if (battleBehaviour.behavior.motor.direction == Direction.Right)
                        {
                            vector = battleBehaviour.startPosition;
                            vector2 = vector + new Vector3(eventData.horizontal, eventData.height, 0f);
                        }
                        else
                        {
                            vector = battleBehaviour.startPosition;
                            vector2 = vector + new Vector3(-eventData.horizontal, eventData.height, 0f);
                        }
                        Vector3 localPosition = Easer.EaseVector3(EaserEase.InSine, vector, vector2, t);
                        battleBehaviour.transform.localPosition = localPosition;
                        if (battleBehaviour.behaviourTimer.isFinished)
                        {
                            battleBehaviour.FinishBehaviourEvent();
                        }
                        break;
                    }
                case "In":
                    {
                        float num2 = Easer.Ease(EaserEase.InSine, startAngle, startAngle - moveAngle, t);
                        battleBehaviour.behavior.characterSprite.sprite.transform.localEulerAngles = new Vector3(0f, 0f, num2);
                        Vector3 vector3 = Vector3.zero;
                        Vector3 vector4 = Vector3.zero;
                        if (battleBehaviour.behavior.motor.direction == Direction.Right)
                        {
                            // Start and end are rebuilt from the fixed off-screen points each
                            // frame instead of using startPosition, which In never records. For
                            // example, facing Right with height 2 and horizontal 3.35 eases from
                            // (-4.35, 2, 0) to (-1, 2, 0).
                            vector3 = leftStartPosition + new Vector3(0f, eventData.height, 0f);
                            vector4 = vector3 + new Vector3(eventData.horizontal, 0f, 0f);
                        }
                        else
                        {
                            vector3 = rightStartPosition + new Vector3(0f, eventData.height, 0f);
                            vector4 = vector3 - new Vector3(eventData.horizontal, 0f, 0f);
                        }
                        Vector3 localPosition2 = Easer.EaseVector3(EaserEase.InSine, vector3, vector4, t);
                        battleBehaviour.transform.localPosition = localPosition2;
                        if (battleBehaviour.behaviourTimer.isFinished)
                        {
                            battleBehaviour.FinishBehaviourEvent();
                        }
                        break;
                    }
                case "Out":
                    {
                        float num2 = Easer.Ease(EaserEase.InSine, outAngle, outAngle + moveAngle, t);
                        battleBehaviour.behavior.characterSprite.sprite.transform.localEulerAngles = new Vector3(0f, 0f, num2);
                        Vector3 vector5 = Vector3.zero;
                        Vector3 vector6 = Vector3.zero;
                        // Out moves against the facing direction. Facing Right subtracts
                        // horizontal, carrying the dragon back out the left side it entered from.
                        if (battleBehaviour.behavior.motor.direction == Direction.Right)
                        {
                            vector5 = battleBehaviour.startPosition;
                            vector6 = vector5 - new Vector3(eventData.horizontal, 0f, 0f);
                        }
                        else
                        {
                            vector5 = battleBehaviour.startPosition;
                            vector6 = vector5 + new Vector3(eventData.horizontal, 0f, 0f);
                        }
                        Vector3 localPosition3 = Easer.EaseVector3(EaserEase.InSine, vector5, vector6, t);
                        battleBehaviour.transform.localPosition = localPosition3;
                        if (battleBehaviour.behaviourTimer.isFinished)
                        {
                            battleBehaviour.FinishBehaviourEvent();
                        }
                        break;
                    }
                case "Stun":
                    {
                        float num2 = Easer.Ease(EaserEase.InSine, outAngle, outAngle + moveAngle, t);
                        battleBehaviour.behavior.characterSprite.sprite.transform.localEulerAngles = new Vector3(0f, 0f, num2);
                        // Only y changes: the dragon drops to local y 1 with a cubic ease that
                        // speeds up into the ground, keeping its x and z.
                        Vector3 startPosition = battleBehaviour.startPosition;
                        Vector3 endPosition = startPosition;
                        endPosition.y = 1f;
                        Vector3 localPosition4 = Easer.EaseVector3(EaserEase.InCubic, startPosition, endPosition, t);
                        battleBehaviour.transform.localPosition = localPosition4;
                        if (battleBehaviour.behaviourTimer.isFinished)
                        {
                            ScreenEffectManager.ShakeCamera(0.5f, new Vector3(-0.1f, -0.1f, 0f), new Vector3(0.1f, 0.1f, 0f));
                            // The smoke is placed in world space rather than local space, 2.5
                            // units ahead of the dragon in its facing direction and at world y 2,
                            // after the camera shake starts.
                            Vector3 position = battleBehaviour.transform.position;
                            if (battleBehaviour.behavior.motor.direction == Direction.Left)
                            {
                                position.x -= 2.5f;
                            }
                            else
                            {
                                position.x += 2.5f;
                            }
                            position.y = 2f;
                            BattleManager.battleEffectFactory.SetGroundSmokeEffect(position);
                            // Finishing comes after the shake and smoke, which are triggered only
                            // on a frame where the timer reports finished.
                            battleBehaviour.FinishBehaviourEvent();
                        }
                        break;
                    }
                case "Wake":
                    {
                        float num2 = Easer.Ease(EaserEase.InSine, outAngle, outAngle + moveAngle, t);
                        battleBehaviour.behavior.characterSprite.sprite.transform.localEulerAngles = new Vector3(0f, 0f, num2);
                        Vector3 vector7 = Vector3.zero;
                        Vector3 vector8 = Vector3.zero;
                        // Wake moves 4 units against the facing direction and rises to an absolute
                        // local y of 3. For example, a start of (8, 1, 0) facing Left eases to
                        // (12, 3, 0).
                        if (battleBehaviour.behavior.motor.direction == Direction.Right)
                        {
                            vector7 = battleBehaviour.startPosition;
                            vector8 = vector7 - new Vector3(4f, 0f, 0f);
                        }
                        else
                        {
                            vector7 = battleBehaviour.startPosition;
                            vector8 = vector7 + new Vector3(4f, 0f, 0f);
                        }
                        vector8.y = 3f;
                        Vector3 localPosition5 = Easer.EaseVector3(EaserEase.InSine, vector7, vector8, t);
                        battleBehaviour.transform.localPosition = localPosition5;
                        if (battleBehaviour.behaviourTimer.isFinished)
                        {
                            battleBehaviour.FinishBehaviourEvent();
                        }
                        break;
                    }
                // Breath changes neither rotation nor position and does not call
                // FinishBehaviourEvent here.
                case "Breath":
                    break;
            }

            #endregion
        }

        public static void LateUpdate(BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData)
        {
        }
    }
}
