/*
 * Drives the car forward while held. Entering sets the controller's acceleration and sends
 * Accelerate_Start. Each frame it raises CurrentSpeed with a falloff that depends on speed and
 * passes it to the controller's movement calls. Leaving sends Accelerate_End.
 */
namespace GarbeVel.Car
{
	using UnityEngine;

	public class StateAccelerate : StateBase
	{
		public StateAccelerate(CarController target) : base(target, CarState.Accelerate) { }

		public override void OnEnterState()
		{
			this.m_Target.CurrentAccelerate = this.m_Target.Accelerate;
			APIUtility.SendCommand(APICommand.Accelerate_Start);

			// inside
			bool[] flags = new bool[]
			{
				true, false, false, false, false, false, false
			};

			GlobalFunction.SendNotification(Notification.CarStatus, flags);
		}

		/// <summary>
		/// Ons the state of the stay.
		/// </summary>
		public override void OnStayState()
		{
			// The falloff shrinks as speed rises; e.g. Speed_Max 10, AccResistanceRatio 2 and
			// speed 5 give 1 - 5/10/2 = 0.75.
			float resistance = 1 - this.m_Target.CurrentSpeed / this.m_Target.Speed_Max / this.m_Target.AccResistanceRatio;

			float speed = this.m_Target.CurrentSpeed + this.m_Target.CurrentAccelerate * resistance * Time.deltaTime;

			// While the car is still moving backward, Resistance adds an extra push toward zero.
			if (this.m_Target.CurrentSpeed < 0)
			{
				speed += this.m_Target.Resistance * Time.deltaTime;
			}

			if (speed > this.m_Target.Speed_Max)
			{
				speed = this.m_Target.Speed_Max;
			}

			this.m_Target.CurrentSpeed = speed;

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
			// Accelerating cannot be left for OpenDoor, Reset, Transforming or Performance; any
			// other state may follow.
			if (state == CarState.OpenDoor)
			{
				return false;
			}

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
			APIUtility.SendCommand(APICommand.Accelerate_End);
		}
	}
}
