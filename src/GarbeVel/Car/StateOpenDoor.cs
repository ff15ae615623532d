/*
 * Holds the door-open action. Entering sends OpenDoorDown and a seven-flag CarStatus notification
 * chosen by CarType. Each frame the car coasts under ApplyResistance, and leaving sends
 * OpenDoorUp.
 */
namespace GarbeVel.Car
{
	public class StateOpenDoor : StateBase
	{
		public StateOpenDoor(CarController target) : base(target, CarState.OpenDoor) { }

		public override void OnEnterState()
		{
			APIUtility.SendCommand(APICommand.OpenDoorDown);

			// Voice cars get a different flag set from other car types.
			if (this.m_Target.CarType == CarType.Voice)
			{
				bool[] flags = new bool[]
				{
					false, false, true, false, false, false, false
				};
				GlobalFunction.SendNotification(Notification.CarStatus, flags);
			}
			else
			{
				bool[] flags = new bool[]
				{
					true, true, true, false, false, false, false
				};
				GlobalFunction.SendNotification(Notification.CarStatus, flags);
			}
		}

		/// <summary>
		/// Ons the state of the stay.
		/// </summary>
		public override void OnStayState()
		{
			// No acceleration is applied here; only ApplyResistance runs ahead of the movement
			// calls.
			this.m_Target.ApplyResistance();

			this.m_Target.Moving();
			this.m_Target.Turning();
			this.m_Target.BackTurning();
		}

		/// <summary>
		/// check whether can exit state
		/// </summary>
		/// <param name="state">Next state.</param>
		/// <returns><c>true</c>, if exit state was checked, <c>false</c> otherwise.</returns>
		public override bool CheckExitState(CarState state)
		{
			// Reset, Transforming and Performance are refused; OpenDoor itself and other states
			// may follow.
			if (state == CarState.Reset)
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

		public override void OnExitState()
		{
			APIUtility.SendCommand(APICommand.OpenDoorUp);
		}
	}
}
