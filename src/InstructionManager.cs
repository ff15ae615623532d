/*
 * Runs queued instructions against one shared target one at a time, in the order added. Update
 * drives the current instruction each frame; once it reports finished, it is finished and
 * disposed, and the next one starts only after both the duration gap since the last start and the
 * interval gap since the last finish have passed.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class InstructionManager<T> where T : class {
	protected T m_Target;
	protected Queue<InstructionBase<T>> queue_Instruction;
	protected InstructionBase<T> m_Instruction;
	/// <summary>
	/// Minimum seconds between one start and the next; the constructor sets 1.
	/// </summary>
	protected float m_DurationTime;
	protected float m_LastDurationTick;
	/// <summary>
	/// Minimum seconds after a finish before the next start; stays 0 unless a subclass sets it.
	/// </summary>
	protected float m_IntervalTime;
	protected float m_LastIntervalTick;

	public InstructionManager(T target) {
		queue_Instruction = new Queue<InstructionBase<T>>();
		m_DurationTime = 1;
		m_Target = target;
	}

	public virtual void Update() {
		if (m_Instruction != null) {
			m_Instruction.Execute();
			if (m_Instruction.CheckFinish()) {
				m_Instruction.Finish();
				m_Instruction.Dispose();
				m_Instruction = null;
				m_LastIntervalTick = Time.time;
				ExecuteRemainInstruction();
			}
		}else{
			ExecuteRemainInstruction();
		}
	}

	public virtual void AddInstruction(InstructionBase<T> instruction) {
		queue_Instruction.Enqueue(instruction);
	}

	public virtual bool CheckExecuting() {
		return m_Instruction != null;
	}

	public virtual void ExecuteRemainInstruction() {
		float nowTime = Time.time;
		// With defaults, an instruction started at 3.0 and finished at 3.4 lets the next start
		// from 4.0.
		if (nowTime - m_LastDurationTick < m_DurationTime) {
			return;
		}
		if (nowTime - m_LastIntervalTick < m_IntervalTime) {
			return;
		}
		if (queue_Instruction.Count > 0) {
			m_Instruction = queue_Instruction.Dequeue();
			m_Instruction.Start();
			m_LastDurationTick = nowTime;
		}
	}

	public virtual void StopAndClear() {
		if (m_Instruction != null) {
			// Only the running instruction gets Finish; queued ones never started, so they are
			// just disposed.
			m_Instruction.Finish();
			m_Instruction.Dispose();
			m_Instruction = null;
		}
		while (queue_Instruction.Count > 0) {
			InstructionBase<T> newInstructionBase = queue_Instruction.Dequeue();
			newInstructionBase.Dispose();
			newInstructionBase = null;
		}
	}

	public virtual void Dispose() {
		if (m_Instruction != null) {
			m_Instruction.Dispose();
			m_Instruction = null;
		}
		queue_Instruction.Clear();
		queue_Instruction = null;
		m_Target = null;
	}

}
