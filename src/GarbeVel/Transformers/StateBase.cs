/*
 * Base class for the transformer's states. Each state keeps the owning Transformer and the state
 * value it stands for. By default a state accepts every enter or exit check and does nothing on
 * enter, stay or exit, so subclasses override only the hooks they need.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

namespace GarbeVel.Transformers
{
	public partial class StateBase
	{
		protected TransformerState m_State;
		public TransformerState State
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return m_State; }
		}
		protected Transformer m_Target;
		/// <summary>
		/// Stays -1 until a subclass stores the handle returned by AudioManager.CreateSound.
		/// </summary>
		protected int m_SoundID = -1;

		public StateBase (Transformer target, TransformerState state)
		{
			m_Target = target;
			m_State = state;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool CheckEnter (TransformerState nextState)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnEnterState ()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnStayState ()
		{
		}

		/// <summary>
		/// Transformer.ChangeState calls this before OnExitState, and returning false keeps the
		/// current state in place.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool CheckExit (TransformerState nextState)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnExitState ()
		{
		}
	}
}
