/*
 * Sixteen states, numbered 0 to 15 in the order listed: two Car_ states, then fourteen
 * Transformer_ states.
 */
namespace GarbeVel.Transformers
{
	public enum TransformerState
	{
		Car_Idle,
		Car_Transforming,
		Transformer_Idle,
		Transformer_FallBack,
		Transformer_Fly,
		Transformer_Jump,
		Transformer_KneelDown,
		Transformer_LeftFoot,
		Transformer_Reset,
		Transformer_RightFoot,
		Transformer_Stun,
		Transformer_SwingLeftHand,
		Transformer_SwingRightHand,
		Transformer_TurnLeft,
		Transformer_TurnRight,
		Transformer_Waist,
	}
}
