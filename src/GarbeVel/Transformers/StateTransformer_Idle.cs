/*
 * Puts the target into its transformer form and keeps an idle clip looping. Entry makes the
 * transformer collider active instead of the car collider, rewinds the car clip under key 362 to
 * its first frame, and shows the transformer object in place of the car object. OnStayState
 * restarts the idle clip whenever it stops, and exit stops it.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GarbeVel.Transformers
{
  public class StateTransformer_Idle : StateBase
  {
    public StateTransformer_Idle(Transformer target) : base(target, TransformerState.Transformer_Idle) { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnEnterState()
    {
      this.m_Target.Collider_Car.SetActive(false);
      this.m_Target.Collider_Transformer.SetActive(true);
      // The Animation indexer gives null for a name with no clip, and in that case the rewind is
      // skipped.
      AnimationState animationState = this.m_Target.m_AnimationCar[ObfuscateDefine.decode(362)];
      if (animationState != null)
      {
        // Play, then Sample, then Stop poses the car at time 0 without leaving the clip running.
        // StateTransformer_Reset plays this same clip later.
        animationState.time = 0.0f;
        this.m_Target.m_AnimationCar.Play(animationState.name);
        this.m_Target.m_AnimationCar.Sample();
        this.m_Target.m_AnimationCar.Stop();
      }
      if (this.m_Target.m_ObjCar.activeSelf)
        this.m_Target.m_ObjCar.SetActive(false);
      if (this.m_Target.m_ObjTransformer.activeSelf)
        return;
      this.m_Target.m_ObjTransformer.SetActive(true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnStayState()
    {
      if (this.m_Target.m_AnimationTransformer.IsPlaying(ObfuscateDefine.decode(2380)))
        return;
      // When no idle clip exists under this name, nothing is played and the state just stays put.
      if (this.m_Target.m_AnimationTransformer.GetClip(ObfuscateDefine.decode(2380)) != null)
        this.m_Target.m_AnimationTransformer.CrossFade(ObfuscateDefine.decode(2380));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnExitState() => this.m_Target.m_AnimationTransformer.Stop(ObfuscateDefine.decode(2380));
  }
}
