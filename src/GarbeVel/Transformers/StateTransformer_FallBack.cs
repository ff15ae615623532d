/*
 * Plays a one-shot transformer animation with its sound, then hands control back to
 * Transformer_Idle. OnEnterState starts both under key 376, OnStayState checks on each call
 * whether that clip is still playing, and OnExitState frees the sound by the ID saved on entry.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GarbeVel.Transformers
{
  public class StateTransformer_FallBack : StateBase
  {
    public StateTransformer_FallBack(Transformer target) : base(target, TransformerState.Transformer_FallBack) { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnEnterState()
    {
      this.m_Target.m_AnimationTransformer.CrossFade(ObfuscateDefine.decode(376));
      this.m_SoundID = AudioManager.Instance.CreateSound(ObfuscateDefine.decode(376), false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnStayState()
    {
      // If no clip exists under this name, IsPlaying is false and the state ends on its first
      // OnStayState call.
      if (this.m_Target.m_AnimationTransformer.IsPlaying(ObfuscateDefine.decode(376)))
        return;
      this.m_Target.ChangeState(TransformerState.Transformer_Idle);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnExitState() => AudioManager.Instance.RemoveSound(this.m_SoundID);
  }
}
