/*
 * Runs a queue of car instructions for an AI-driven CarController one at a time. Update executes
 * the current instruction on each call and, once it reports finished, finishes and disposes it,
 * stamps the finish time and asks ExecuteRemainInstruction for the next one. That method starts
 * the next queued instruction only after two waits have both passed: the duration time since the
 * last start and the interval time since the last finish. When the queue is empty it either clears
 * the car's IsPerformancing flag or, with AutoExecute on, enqueues a random instruction, while
 * ExecuteDefaultInstruction enqueues a fixed twenty-step script chosen by the car's transforming
 * state.
 */
using UnityEngine;
using GarbeVel.Instruction;
using GarbeVel.Car;
using GarbeVel.Instruction.AIController;

public class IM_AIController : InstructionManager<CarController>
{
    private bool m_AutoExecute = false; //InstructionがなくなったらInstructionを自動実行する
    public bool AutoExecute
    {
        get
        {
            return m_AutoExecute;
        }
        set
        {
            m_AutoExecute = value;

            // Turning auto-execution off calls StopAndClear immediately, while turning it on
            // changes nothing until ExecuteRemainInstruction next finds the queue empty.
            if (false == m_AutoExecute)
            {
                StopAndClear();
            }
        }
    }

    public IM_AIController(CarController target) : base(target) { }
    public override void Update()
    {
        if(null != m_Instruction)
        {
            // The running instruction gets Execute on every call and is checked for completion
            // right after, so the end is detected on the same call as its last Execute.
            m_Instruction.Execute();

            if(m_Instruction.CheckFinish())
            {
                m_Instruction.Finish();
                m_Instruction.Dispose();
                m_Instruction = null;
                // The finish time is recorded before asking for the next instruction, so the
                // interval wait counts from this moment; with an interval of 0.5 and a finish at
                // t=10.0, the next start cannot come before t=10.5.
                m_LastIntervalTick = Time.time;
                // Asking right away lets the next instruction start on this same call when neither
                // wait applies.
                ExecuteRemainInstruction();
            }
        }
        else
        {
            // With nothing running, each call polls for the next instruction, so the queue drains
            // as soon as the waits allow.
            ExecuteRemainInstruction();
        }
    }

    public override void ExecuteRemainInstruction()
    {
        // Time.time is read once, so the start stamp below matches the value the checks used.
        float currentTime = Time.time;

        // Both waits must have passed: m_DurationTime since the last start and m_IntervalTime
        // since the last finish. For example, with a start at 4.0, a duration time of 1.0, a
        // finish at 4.8 and an interval of 0.5, nothing starts before 5.3.
        if (currentTime - m_LastDurationTick < m_DurationTime)
        {
            return;
        }
        else if (currentTime - m_LastIntervalTick < m_IntervalTime)
        {
            return;
        }
        else if(queue_Instruction.Count > 0)
        {
            // Dequeue, Start and the start stamp happen together, and the stamp resets the
            // duration wait for the next instruction.
            m_Instruction = queue_Instruction.Dequeue();
            m_Instruction.Start();
            m_LastDurationTick = currentTime;
        }
        else
        {
            // With an empty queue and auto-execution off, the car's IsPerformancing flag is
            // dropped; it is written only while it is still true.
            if (m_AutoExecute == false)
            {
                if (m_Target.IsPerformancing)
                    m_Target.IsPerformancing = false;
            }
            else
            {
                var instruction = GenerateRandomInstruction();      //指示をランダムで生成する
                // A null result enqueues nothing. In either case the new instruction is not
                // started here but on a later call, after the same waits.
                if (instruction != null)
                    AddInstruction(instruction);

                return;
            }
        }
    }

    /// <summary>
    /// Unity's integer Random.Range excludes its upper bound, so the result is 0 to 4 with equal
    /// odds: plain accelerate, plain brake, accelerate turning left, accelerate turning right, or a
    /// form-dependent step. The four driving choices each use a duration of 3.0.
    /// </summary>
    public InstructionBase<CarController> GenerateRandomInstruction()
    {
        switch (Random.Range(0, 5))
        {
            case 0:
                Debug.Log("InstructionAccelerate");
                return new InstructionAccelerate(m_Target, 3.0f, TurningState.None);

            case 1:
                Debug.Log("InstructionBrake");
                return new InstructionBrake(m_Target, 3.0f, TurningState.None);

            case 2:
                Debug.Log("InstructionAccelerate TurnLeft");
                return new InstructionAccelerate(m_Target, 3.0f, TurningState.TurnLeft);

            case 3:
                Debug.Log("InstructionAccelerate TurnRight");
                return new InstructionAccelerate(m_Target, 3.0f, TurningState.TurnRight);

            case 4:
                // Case 4 depends on the car's current form: Car or Transforming yields a
                // transforming instruction, Transformer or Reset yields a reset instruction, and
                // any other value breaks out and the method returns null.
                switch (m_Target.TransformingState)
                {
                    case TransformingState.Car:
                    case TransformingState.Transforming:
                        Debug.Log("InstructionTransforming");
                        return new InstructionTransforming(m_Target);

                    case TransformingState.Transformer:
                    case TransformingState.Reset:
                        Debug.Log("InstructionReset");
                        return new InstructionReset(m_Target);

                    default:
                        break;
                }
                break;

            default:
                break;
        }

        return null;
    }

    /// <summary>
    /// Replaces whatever is running with a fixed script. If something is executing, StopAndClear
    /// runs first, and then twenty instructions are enqueued (the same ten-step block twice),
    /// chosen by the transforming state read once at this call.
    /// </summary>
    public void ExecuteDefaultInstruction()
    {
        if (CheckExecuting())
        {
            StopAndClear();
        }

        // For the Transformer or Reset form, the block resets fourth and transforms ninth. Nothing
        // starts here, because Update drains the queue through ExecuteRemainInstruction under its
        // waits.
        if (m_Target.TransformingState == TransformingState.Transformer || m_Target.TransformingState == TransformingState.Reset)
        {
            AddInstruction(new InstructionAccelerate(m_Target, 1.5f, TurningState.None));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnLeft));
            AddInstruction(new InstructionBrake(m_Target, 1.5f, TurningState.None));
            AddInstruction(new InstructionReset(m_Target));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnRight));
            AddInstruction(new InstructionAccelerate(m_Target, 1.5f, TurningState.None));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnRight));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnLeft));
            AddInstruction(new InstructionTransforming(m_Target));
            AddInstruction(new InstructionBrake(m_Target, 1.5f, TurningState.None));

            AddInstruction(new InstructionAccelerate(m_Target, 1.5f, TurningState.None));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnLeft));
            AddInstruction(new InstructionBrake(m_Target, 1.5f, TurningState.None));
            AddInstruction(new InstructionReset(m_Target));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnRight));
            AddInstruction(new InstructionAccelerate(m_Target, 1.5f, TurningState.None));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnRight));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnLeft));
            AddInstruction(new InstructionTransforming(m_Target));
            AddInstruction(new InstructionBrake(m_Target, 1.5f, TurningState.None));
        }
        else if (m_Target.TransformingState == TransformingState.Car || m_Target.TransformingState == TransformingState.Transforming)
        {
            // For the Car or Transforming form, the block transforms fourth and resets ninth; any
            // other state enqueues nothing.
            AddInstruction(new InstructionAccelerate(m_Target, 1.5f, TurningState.None));
            AddInstruction(new InstructionBrake(m_Target, 1.5f, TurningState.None));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnLeft));
            AddInstruction(new InstructionTransforming(m_Target));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnRight));
            AddInstruction(new InstructionAccelerate(m_Target, 1.0f, TurningState.None));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnLeft));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnRight));
            AddInstruction(new InstructionReset(m_Target));
            AddInstruction(new InstructionBrake(m_Target, 1.0f, TurningState.None));

            AddInstruction(new InstructionAccelerate(m_Target, 1.5f, TurningState.None));
            AddInstruction(new InstructionBrake(m_Target, 1.5f, TurningState.None));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnLeft));
            AddInstruction(new InstructionTransforming(m_Target));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnRight));
            AddInstruction(new InstructionAccelerate(m_Target, 1.0f, TurningState.None));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnLeft));
            AddInstruction(new InstructionAccelerate(m_Target, 2.0f, TurningState.TurnRight));
            AddInstruction(new InstructionReset(m_Target));
            AddInstruction(new InstructionBrake(m_Target, 1.0f, TurningState.None));
        }
    }
}
