/*
 * Coasting state entered after the Reset and Transforming animations. Each frame it applies
 * resistance and movement until CurrentSpeed is exactly zero, then swaps to StateIdle.
 */
namespace GarbeVel.Car
{
	public class StateSlide : StateBase
	{
		public StateSlide(CarController target) : base(target, CarState.Slide) { }

		/// <summary>
		/// Ons the state of the enter.
		/// </summary>
		public override void OnEnterState()
		{
			// The flag set depends on CheckFunctionEnable, as in StateIdle.
			if (this.m_Target.CheckFunctionEnable())
			{
				// inside
				bool[] flags = new bool[]
				{
					true, true, true, true, true, true, true
				};

				GlobalFunction.SendNotification(Notification.CarStatus, flags);
			}
			else
			{
				// outside
				bool[] flags = new bool[]
				{
					true, true, false, false, false, false, false
				};
				GlobalFunction.SendNotification(Notification.CarStatus, flags);
			}
		}

		public override void OnStayState()
		{
			// Returns right after the switch so that no movement step runs this frame.
			if (this.m_Target.CurrentSpeed == 0)
			{
				this.m_Target.ChangeState(new StateIdle(this.m_Target));
				return;
			}

			this.m_Target.ApplyResistance();

			this.m_Target.Moving();
			this.m_Target.Turning();
			this.m_Target.BackTurning();
		}

		/// <summary>
		/// Ons the state of the exit.
		/// </summary>
		public override void OnExitState()
		{
		}
	}
}
