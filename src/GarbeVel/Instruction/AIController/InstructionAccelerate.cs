/*
 * Drives a CarController through one timed acceleration: Start switches it to an accelerate state
 * and, when a turning direction is given, takes wheel control and requests maximum turn speed to
 * that side, and Finish switches it to a slide state and hands wheel control back.
 */
using UnityEngine;
using DG.Tweening;
using GarbeVel.Car;

namespace GarbeVel.Instruction.AIController
{
    public class InstructionAccelerate : InstructionTimeLimit<CarController>
    {
        protected TurningState m_TurningState;

        public InstructionAccelerate(CarController target, float duration, TurningState turningState) : base(target, duration)
        {
            m_TurningState = turningState;
        }

        public override void Start()
        {
            StateAccelerate state = new StateAccelerate(m_Target);
            m_Target.ChangeState(state);

            if(m_TurningState != TurningState.None)
            {
                m_Target.IsWheelControlling = true;
                m_Target.IsTurning = true;

                // Left steers with the negated maximum turn speed, and any other non-None value,
                // such as TurnRight, uses the positive maximum.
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

            if (m_TurningState != TurningState.None)
            {
                m_Target.IsWheelControlling = false;
                m_Target.IsTurning = false;
            }
        }
    }
}
