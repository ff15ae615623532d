/*
 * Drives a car/robot model through a state machine. Initialize keeps what
 * SerializeUtility.DeepCopy returns for the car data and finds the two models and their colliders
 * under this transform. OnEnable picks the starting state from the API's reported car state, or
 * from a global fallback. Update forwards each frame to the current state, and HitCollider maps
 * touched body parts to transitions. Every transition goes through the two-argument ChangeState,
 * which runs the old state's exit hook before building and entering the new one.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using GarbeVel;
using GarbeVel.Transformers;

public class Transformer : MonoBehaviour
{
	CarData data;
	public GameObject m_ObjCar;
	public Animation m_AnimationCar;
	public GameObject m_ObjTransformer;
	public Animation m_AnimationTransformer;
	public GameObject Collider_Car;
	public GameObject Collider_Transformer;
	/// <summary>
	/// Null until InitState assigns it, and null again after Reset. HitCollider and ChangeState
	/// read it, so it must be set before they run.
	/// </summary>
	StateBase m_State;
	
	public void Initialize (CarData data)
	{
		// Null data logs an error and returns, leaving every reference as it was.
		if (data == null) {
			UnityEngine.Debug.LogError(string.Empty);
			
			return;
		}
		this.data = SerializeUtility.DeepCopy<CarData>(data);
		
		var root = transform;
		Transform child = null;
		// Each lookup that finds no child leaves the existing reference untouched.
		child = root.FindChild (this.data.modelCar);
		if (child != null) {
			m_ObjCar = child.gameObject;
			m_AnimationCar = m_ObjCar.GetComponent<Animation> ();
		}

		child = root.FindChild (this.data.modelTransformer);
		if (child != null) {
			m_ObjTransformer = child.gameObject;
			m_AnimationTransformer = m_ObjTransformer.GetComponent<Animation> ();
		}
		
		child = root.FindChild ("Collider_Car");
		if (child != null) {
			Collider_Car = child.gameObject;
		}
		
		child = root.FindChild ("Collider_Transformer");
		if (child != null) {
			Collider_Transformer = child.gameObject;
		}
	}
	
	void OnEnable ()
	{
		InitState ();
	}

	void InitState ()
	{
		// API states 1 and 2 start the car idle and store 1 globally, and 3 starts the robot idle
		// and stores 3. Any other value falls back to the last stored global value.
		int state = APIUtility.SendCommand_Int(APICommand.GetCarState, null);
		switch (state) {
		case 1:
		case 2:
			GlobalVariable.transformingState = 1;
			// m_State must be set first because ChangeState reads m_State.State. For example, with
			// Car_Idle as both current and next, the check passes, the placeholder's exit runs,
			// and a fresh StateCar_Idle runs its entry setup.
			m_State = new StateCar_Idle(this);
			ChangeState(TransformerState.Car_Idle);
			break;
		case 3:
			GlobalVariable.transformingState = 3;
			m_State = new StateTransformer_Idle(this);
			ChangeState(TransformerState.Transformer_Idle);
			break;
		default:
			// For example, an API result of 0 with a stored 3 starts the robot idle. A stored
			// value other than 1, 2 or 3 leaves m_State unchanged.
			switch (GlobalVariable.transformingState) {
			case 1:
			case 2:
				m_State = new StateCar_Idle(this);
				ChangeState(TransformerState.Car_Idle);
				break;
			case 3:
				m_State = new StateTransformer_Idle(this);
				ChangeState(TransformerState.Transformer_Idle);
				break;
			default: break;
			}
			break;
		}
	}

	/// <summary>
	/// Ends the running move, so a hidden model keeps no clip or sound; OnEnable starts it again.
	/// </summary>
	public void Reset ()
	{
		// Clearing the state also stops Update from calling OnStayState.
		if (m_State != null) {
			m_State.OnExitState ();
			m_State = null;
		}
	}

	void Update ()
	{
		if (m_State != null)
		m_State.OnStayState();
	}
	
	public void HitCollider(string tag)
	{
		// Two-argument calls act only from the named current state, so "CarForward" does nothing
		// unless the car is idle. Repeated hits chain: the first moves from idle to a pose, and a
		// second hit while in that pose moves on.
		switch (tag)
		{
		case "CarForward":
			ChangeState(TransformerState.Car_Idle, TransformerState.Car_Transforming);
			break;
		case "Transformer":
			ChangeState(TransformerState.Transformer_Idle, TransformerState.Transformer_Reset);
			break;
		case "ButtRight":
			// Example: a first ButtRight from Transformer_Idle enters FallBack, and a second
			// ButtRight during FallBack goes to Stun.
			if (m_State.State == TransformerState.Transformer_FallBack)	ChangeState(TransformerState.Transformer_Stun);
			else	ChangeState(TransformerState.Transformer_Idle, TransformerState.Transformer_FallBack);
			break;
		case "ButtLeft":
			if (m_State.State == TransformerState.Transformer_TurnRight)	ChangeState(TransformerState.Transformer_SwingLeftHand);
			else	ChangeState(TransformerState.Transformer_Idle, TransformerState.Transformer_TurnRight);
			break;
		case "HandLeft":
			if (m_State.State == TransformerState.Transformer_TurnLeft)	ChangeState(TransformerState.Transformer_SwingRightHand);
			else	ChangeState(TransformerState.Transformer_Idle, TransformerState.Transformer_TurnLeft);
			break;
		case "HandRight":
			if (m_State.State == TransformerState.Transformer_Waist)	ChangeState(TransformerState.Transformer_KneelDown);
			else	ChangeState(TransformerState.Transformer_Idle, TransformerState.Transformer_Waist);
			break;
		case "FootLeft":
			ChangeState(TransformerState.Transformer_Idle, TransformerState.Transformer_Fly);
			break;
		case "FootRight":
			// FootRight and Chest both jump from either foot state. From idle, FootRight starts
			// LeftFoot and Chest starts RightFoot.
			if (m_State.State == TransformerState.Transformer_LeftFoot || m_State.State == TransformerState.Transformer_RightFoot)	ChangeState(TransformerState.Transformer_Jump);
			else	ChangeState(TransformerState.Transformer_Idle, TransformerState.Transformer_LeftFoot);
			break;
		case "Chest":
			if (m_State.State == TransformerState.Transformer_LeftFoot || m_State.State == TransformerState.Transformer_RightFoot)	ChangeState(TransformerState.Transformer_Jump);
			else	ChangeState(TransformerState.Transformer_Idle, TransformerState.Transformer_RightFoot);
			break;
		// Unknown tags are logged and change nothing.
		default:
			UnityEngine.Debug.LogError(string.Format("DON'T HAVE \"{0}\" BODY PART.", tag));
			break;
		}
	}
	
	/// <summary>
	/// The live state is passed as the expected current state, so only CheckExit can block the
	/// transition.
	/// </summary>
	public void ChangeState (TransformerState nextState)
	{
		ChangeState (m_State.State, nextState);
	}

	public void ChangeState (TransformerState currentState, TransformerState nextState)
	{
		// A stale expected state is ignored silently.
		if (currentState != m_State.State) {
			return;
		}
		
		if (!m_State.CheckExit (nextState)) {
			return;
		}
		
		// The old state exits before the new object is built, so its clip and sound stop first.
		m_State.OnExitState ();
		
		// Each transition builds a fresh state object, so fields such as m_SoundID start again at
		// -1. Values not listed fall back to Car_Idle.
		switch (nextState) {
		case TransformerState.Car_Idle: m_State = new StateCar_Idle (this); break;
		case TransformerState.Car_Transforming: m_State = new StateCar_Transforming (this);break;
		case TransformerState.Transformer_FallBack: m_State = new StateTransformer_FallBack (this); break;
		case TransformerState.Transformer_Fly: m_State = new StateTransformer_Fly (this); break;
		case TransformerState.Transformer_Idle: m_State = new StateTransformer_Idle (this); break;
		case TransformerState.Transformer_Jump: m_State = new StateTransformer_Jump (this); break;
		case TransformerState.Transformer_KneelDown: m_State = new StateTransformer_KneelDown (this); break;
		case TransformerState.Transformer_LeftFoot: m_State = new StateTransformer_LeftFoot (this); break;
		case TransformerState.Transformer_Reset: m_State = new StateTransformer_Reset (this); break;
		case TransformerState.Transformer_RightFoot: m_State = new StateTransformer_RightFoot (this); break;
		case TransformerState.Transformer_Stun: m_State = new StateTransformer_Stun (this); break;
		case TransformerState.Transformer_SwingLeftHand: m_State = new StateTransformer_SwingLeftHand (this); break;
		case TransformerState.Transformer_SwingRightHand: m_State = new StateTransformer_SwingRightHand (this); break;
		case TransformerState.Transformer_TurnLeft: m_State = new StateTransformer_TurnLeft (this); break;
		case TransformerState.Transformer_TurnRight: m_State = new StateTransformer_TurnRight (this); break;
		case TransformerState.Transformer_Waist: m_State = new StateTransformer_Waist (this); break;
		default: m_State = new StateCar_Idle (this); break;
		}
		
		// Entry runs after m_State is replaced, so a ChangeState raised during entry sees the new
		// state.
		m_State.OnEnterState ();
	}
}
