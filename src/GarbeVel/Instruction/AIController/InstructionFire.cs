/*
 * Puts the car into a fire state, passing a fixed duration of 5 to the base; Finish moves it to a
 * slide state through the ChangeState overload that also takes CarState.Fire.
 */
using UnityEngine;
using GarbeVel.Car;

namespace GarbeVel.Instruction.AIController
{
    public class InstructionFire : InstructionTimeLimit<CarController>
    {
        public InstructionFire(CarController target) : base(target, 5) { }
        public override void Start()
        {
            StateFire state = new StateFire(m_Target);
            m_Target.ChangeState(state);
        }

        public override void Finish()
        {
            StateSlide state = new StateSlide(m_Target);
            m_Target.ChangeState(CarState.Fire, state);
        }
    }
}
