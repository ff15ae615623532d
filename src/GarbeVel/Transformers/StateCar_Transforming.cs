/*
 * Car-to-robot transformation: it plays the CarForward clip and sound, then moves to
 * Transformer_Idle once the clip is no longer playing.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

namespace GarbeVel.Transformers
{
	public partial class StateCar_Transforming : StateBase
	{
		public StateCar_Transforming (Transformer target) : base(target, TransformerState.Car_Transforming) { }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnEnterState ()
		{
			m_Target.m_AnimationCar.Play ("CarForward");
			m_SoundID = AudioManager.Instance.CreateSound ("CarForward", false);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnStayState ()
		{
			// This is polled each frame from Transformer.Update. When the clip ends, ChangeState
			// runs OnExitState below, which removes the sound by the handle stored on entry.
			if (!m_Target.m_AnimationCar.IsPlaying ("CarForward")) {
				m_Target.ChangeState (TransformerState.Transformer_Idle);
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnExitState ()
		{
			m_Target.m_AnimationCar.Stop ("CarForward");
			AudioManager.Instance.RemoveSound (m_SoundID);
		}
	}
}
