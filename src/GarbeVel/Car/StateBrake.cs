/*
 * Mirrors accelerating for braking. Entering sets CurrentAccelerate to BrakeAcc and sends
 * Brake_Start. Each frame it moves CurrentSpeed with the same falloff, clamps it at Speed_Min and
 * passes it to the controller's movement calls. Leaving sends Brake_End.
 */
namespace GarbeVel.Car
{
	using UnityEngine;

	public class StateBrake : StateBase
	{
		public StateBrake(CarController target) : base(target, CarState.Brake) { }

		public override void OnEnterState()
		{
			this.m_Target.CurrentAccelerate = this.m_Target.BrakeAcc;
			APIUtility.SendCommand(APICommand.Brake_Start);

			bool[] flags = new bool[]
			{
				false, true, false, false, false, false, false
			};

			GlobalFunction.SendNotification(Notification.CarStatus, flags);
		}

		public override void OnStayState()
		{
			// The negated Speed_Max mirrors the forward falloff; Speed_Max 10, ratio 2 and speed 5
			// give 1 + 0.25 = 1.25.
			float resistance = 1 - this.m_Target.CurrentSpeed / -this.m_Target.Speed_Max / this.m_Target.AccResistanceRatio;

			float speed = this.m_Target.CurrentSpeed + this.m_Target.CurrentAccelerate * resistance * Time.deltaTime;

			// While the car is still moving forward, Resistance is subtracted as well.
			if (this.m_Target.CurrentSpeed > 0)
			{
				speed -= this.m_Target.Resistance * Time.deltaTime;
			}

			if (speed < this.m_Target.Speed_Min)
			{
				speed = this.m_Target.Speed_Min;
			}

			this.m_Target.CurrentSpeed = speed;

			this.m_Target.Moving();
			this.m_Target.Turning();
			this.m_Target.BackTurning();
		}

		/// <summary>
		/// Refuses the same four targets as accelerating.
		/// </summary>
		public override bool CheckExitState(CarState state)
		{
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
			APIUtility.SendCommand(APICommand.Brake_End);
		}
	}
}
