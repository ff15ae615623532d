namespace GarbeVel.Car
{
	/// <summary>
	/// Base for every car state: holds the state id, the controlling car and a sound id, with hooks
	/// that allow every transition and do nothing by default.
	/// </summary>
	public class StateBase
	{
		protected CarState m_State;

		protected CarController m_Target;

		protected int m_SoundID;

		public StateBase(CarController target, CarState state)
		{
			this.m_Target = target;
			this.m_State = state;
		}

		/// <summary>
		/// Gets this state.
		/// </summary>
		/// <value>The state.</value>
		public CarState State
		{
			get
			{
				return this.m_State;
			}
		}

		/// <summary>
		/// check whether can enter next state
		/// </summary>
		/// <param name="nextState">Next state.</param>
		/// <returns><c>true</c>, if enter was checked, <c>false</c> otherwise.</returns>
		public virtual bool CheckEnter(CarState nextState)
		{
			// Default lets any state be entered; subclasses restrict by overriding.
			return true;
		}

		/// <summary>
		/// Ons the state of the enter.
		/// </summary>
		public virtual void OnEnterState()
		{
		}

		/// <summary>
		/// Ons the state of the stay.
		/// </summary>
		public virtual void OnStayState()
		{
		}

		/// <summary>
		/// check whether can exit state
		/// </summary>
		/// <param name="nextState">Next state.</param>
		/// <returns><c>true</c>, if exit state was checked, <c>false</c> otherwise.</returns>
		public virtual bool CheckExitState(CarState nextState)
		{
			// Default allows leaving for any state.
			return true;
		}

		/// <summary>
		/// Ons the state of the exit.
		/// </summary>
		public virtual void OnExitState()
		{
		}
	}
}
