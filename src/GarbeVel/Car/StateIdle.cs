namespace GarbeVel.Car
{
	/// <summary>
	/// Resting state: acceleration is zeroed on entry, only steering returns to centre.
	/// </summary>
	public class StateIdle : StateBase
	{
		public StateIdle(CarController target) : base(target, CarState.Idle) { }

		/// <summary>
		/// Ons the state of the enter.
		/// </summary>
		public override void OnEnterState()
		{
			this.m_Target.CurrentAccelerate = 0f;

			// When functions are enabled all seven buttons are shown; otherwise only the first two
			// stay available.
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
			// No Moving call here, so speed is not applied while idle.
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
