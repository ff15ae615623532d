namespace GarbeVel.Car
{
	/// <summary>
	/// Gesture and Wheel name the same on-screen wheel as Touch.
	/// </summary>
	public enum ControlType
	{
		Touch,
		Gravity,
		Gesture = Touch,
		Wheel = Touch,
	}

	public enum CarState
	{
		Idle,
		Accelerate,
		Brake,
		Slide,
		OpenDoor,
		Reset,
		Transforming,
		Performance,
		Fire,
	}

	public enum TransformingState
	{
		Car,
		Transforming,
		Transformer,
		Reset,
	}

	public enum TurningState
	{
		None,
		TurnLeft,
		TurnRight,
	}

	public static class Notification
	{
		public const string CarStatus = "CarStatus";
	}
}
