/*
 * Starts a transforming state on the car, passing a fixed duration of 5 to the base; Finish is
 * empty, so no slide state follows it.
 */
using UnityEngine;
using GarbeVel.Car;

namespace GarbeVel.Instruction.AIController
{
    public class InstructionTransforming : InstructionTimeLimit<CarController>
    {
        public InstructionTransforming(CarController target) : base(target, 5) { }
        public override void Start()
        {
            StateTransforming state = new StateTransforming(m_Target);
            m_Target.ChangeState(state);
        }

        public override void Finish()
        {
        }
    }
}
