/*
 * Resting car state: on entry it switches collision from the robot collider to the car collider,
 * poses the car model at the first frame of the CarForward clip, and makes sure only the car model
 * is shown.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

namespace GarbeVel.Transformers
{
	public partial class StateCar_Idle : StateBase
	{
		public StateCar_Idle (Transformer target) : base(target, TransformerState.Car_Idle) { }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnEnterState ()
		{
			m_Target.Collider_Transformer.SetActive (false);
			m_Target.Collider_Car.SetActive (true);
			// Playing from time 0, sampling, then stopping applies the clip's first frame once
			// without leaving it running. This snaps the car back to its untransformed pose after
			// a transform.
			AnimationState animationState = m_Target.m_AnimationCar ["CarForward"];
			if (animationState != null) {
				animationState.time = 0f;
				m_Target.m_AnimationCar.Play (animationState.name);
				m_Target.m_AnimationCar.Sample ();
				m_Target.m_AnimationCar.Stop ();
			}
			if (m_Target.m_ObjTransformer.activeSelf) {
				m_Target.m_ObjTransformer.SetActive (false);
			}
			if (!m_Target.m_ObjCar.activeSelf) {
				m_Target.m_ObjCar.SetActive (true);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnStayState ()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnExitState ()
		{
		}
	}
}
