/*
 * Starts a reset state on the car, passing a fixed duration of 5 to the base; Finish changes no
 * state, unlike the accelerate and brake instructions.
 */
using UnityEngine;
using GarbeVel.Car;

namespace GarbeVel.Instruction.AIController
{
    public class InstructionReset : InstructionTimeLimit<CarController>
    {
        public InstructionReset(CarController target) : base(target, 5) { }
        public override void Start()
        {
            StateReset state = new StateReset(m_Target);
            m_Target.ChangeState(state);
        }

        public override void Finish()
        {
        }
    }
}
