/*
 * Changes the target back into its car form. Entry hides the transformer object, shows the car
 * object, and plays the car clip and sound under key 362. OnStayState waits for that clip to
 * finish and then moves to Car_Idle. Exit stops the clip and frees the sound.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GarbeVel.Transformers
{
  public class StateTransformer_Reset : StateBase
  {
    public StateTransformer_Reset(Transformer target) : base(target, TransformerState.Transformer_Reset) { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnEnterState()
    {
      // The activeSelf checks change an object only when its state actually needs to flip.
      if (this.m_Target.m_ObjTransformer.activeSelf)
        this.m_Target.m_ObjTransformer.SetActive(false);
      if (!this.m_Target.m_ObjCar.activeSelf)
        this.m_Target.m_ObjCar.SetActive(true);
      // This is the car clip that StateTransformer_Idle rewinds to time 0.
      this.m_Target.m_AnimationCar.Play(ObfuscateDefine.decode(362));
      this.m_SoundID = AudioManager.Instance.CreateSound(ObfuscateDefine.decode(362), false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnStayState()
    {
      if (this.m_Target.m_AnimationCar.IsPlaying(ObfuscateDefine.decode(362)))
        return;
      this.m_Target.ChangeState(TransformerState.Car_Idle);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnExitState()
    {
      // An explicit Stop matters when the state is left before the clip ends.
      this.m_Target.m_AnimationCar.Stop(ObfuscateDefine.decode(362));
      AudioManager.Instance.RemoveSound(this.m_SoundID);
    }
  }
}
