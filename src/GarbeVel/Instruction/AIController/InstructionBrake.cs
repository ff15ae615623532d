/*
 * Puts the car in a brake state instead of an accelerate state: Start brakes it and can lock
 * steering at full turn speed to one side, and Finish leaves it sliding.
 */
using UnityEngine;
using GarbeVel.Car;

namespace GarbeVel.Instruction.AIController
{
    public class InstructionBrake : InstructionTimeLimit<CarController>
    {
        protected TurningState m_TurningState;

        public InstructionBrake(CarController target, float duration, TurningState turningState) : base(target, duration)
        {
            m_TurningState = turningState;
        }

        public override void Start()
        {
            StateBrake state = new StateBrake(m_Target);
            m_Target.ChangeState(state);

            if (m_TurningState != TurningState.None)
            {
                m_Target.IsWheelControlling = true;
                m_Target.IsTurning = true;

                // TurnLeft gives -TurnSpeed_Max and every other non-None value gives
                // +TurnSpeed_Max.
                if (m_TurningState == TurningState.TurnLeft)
                    m_Target.RequestTurning(-m_Target.TurnSpeed_Max, false);
                else
                    m_Target.RequestTurning(m_Target.TurnSpeed_Max, false);
            }
        }

        public override void Finish()
        {
            StateSlide state = new StateSlide(m_Target);
            m_Target.ChangeState(state);

            // The wheel flags are cleared only when Start set them, so a straight brake leaves
            // steering flags set by other code untouched.
            if (m_TurningState != TurningState.None)
            {
                m_Target.IsWheelControlling = false;
                m_Target.IsTurning = false;
            }

        }
    }
}
