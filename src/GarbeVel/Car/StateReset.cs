namespace GarbeVel.Car
{
	public class StateReset : StateBase
	{
		public StateReset(CarController target) : base(target, CarState.Reset) { }

		/// <summary>
		/// Ons the state of the enter.
		/// </summary>
		public override void OnEnterState()
		{
			// Paired with ResetUp on exit.
			APIUtility.SendCommand(APICommand.ResetDown);

			if (this.m_Target.CarType == CarType.Voice)
			{
				bool[] flags = new bool[]
				{
					false, false, false, true, false, false, false
				};
				GlobalFunction.SendNotification(Notification.CarStatus, flags);
			}
			else
			{
				bool[] flags = new bool[]
				{
					true, true, false, true, false, false, false
				};
				GlobalFunction.SendNotification(Notification.CarStatus, flags);

				// Model and animation are set up only for non-voice cars, yet exit always hides
				// the model and sets the Car shape.
				m_Target.TransformingState = TransformingState.Reset;

				this.m_Target.modelObj.SetActive(true);

				m_Target.PlayAnimation(m_State);
			}
		}

		/// <summary>
		/// Ons the state of the stay.
		/// </summary>
		public override void OnStayState()
		{
			this.m_Target.ApplyResistance();

			this.m_Target.Moving();

			this.m_Target.Turning();

			this.m_Target.BackTurning();

			// When the animation ends the state passes to coasting on its own.
			if (!this.m_Target.IsAnimationPlaying())
			{
				StateBase stateObj = new StateSlide(this.m_Target);

				// Passes CarState.Reset with the new state object; which id applies is decided by
				// ChangeState.
				this.m_Target.ChangeState(CarState.Reset, stateObj);
			}
		}

		/// <summary>
		/// check whether can exit state
		/// </summary>
		/// <param name="state">Next state.</param>
		/// <returns><c>true</c>, if exit state was checked, <c>false</c> otherwise.</returns>
		public override bool CheckExitState(CarState state)
		{
			// Door, shape change and performance are refused during a reset.
			if (state == CarState.OpenDoor)
			{
				return false;
			}

			if (state == CarState.Transforming)
			{
				return false;
			}

            if (state == CarState.Performance)
            {
                return false;
            }
            return true;
		}

		/// <summary>
		/// Ons the state of the exit.
		/// </summary>
		public override void OnExitState()
		{
			// Hide the model before marking the shape as Car, then tell the device.
			m_Target.modelObj.SetActive(false);

			m_Target.TransformingState = TransformingState.Car;
			APIUtility.SendCommand(APICommand.ResetUp);
		}
	}
}
