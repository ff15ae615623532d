namespace GarbeVel.Car
{
	/// <summary>
	/// Shape change: shows the model, plays its animation while the car keeps coasting, then goes
	/// to coasting.
	/// </summary>
	public class StateTransforming : StateBase
	{
		public StateTransforming(CarController target) : base(target, CarState.Transforming) { }

		/// <summary>
		/// Ons the state of the enter.
		/// </summary>
		public override void OnEnterState()
		{
			APIUtility.SendCommand(APICommand.TransformingDown);

			bool[] flags = new bool[]
			{
				true, true, false, false, true, false, false
			};
			GlobalFunction.SendNotification(Notification.CarStatus, flags);

			m_Target.TransformingState = TransformingState.Transforming;

			this.m_Target.modelObj.SetActive(true);

			// m_State, set by the constructor, selects the clip.
			m_Target.PlayAnimation(m_State);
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

			// Leaves only when the animation has finished playing.
			if (!this.m_Target.IsAnimationPlaying())
			{
				StateBase stateObj = new StateSlide(this.m_Target);

				this.m_Target.ChangeState(CarState.Transforming, stateObj);
			}
		}

		/// <summary>
		/// check whether can exit state
		/// </summary>
		/// <param name="state">Next state.</param>
		/// <returns><c>true</c>, if exit state was checked, <c>false</c> otherwise.</returns>
		public override bool CheckExitState(CarState state)
		{
			// Unlike the other action states, any next state is accepted mid-change.
			return true;
		}

		/// <summary>
		/// Ons the state of the exit.
		/// </summary>
		public override void OnExitState()
		{
			m_Target.modelObj.SetActive(false);

			// Leaving, even early, always records the Transformer shape.
			m_Target.TransformingState = TransformingState.Transformer;
			APIUtility.SendCommand(APICommand.TransformingUp);
		}
	}
}
