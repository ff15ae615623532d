/*
 * Plays the kneel-down animation and sound under key 456 and waits for the clip to end. When
 * OnStayState finds it is no longer playing, it moves to Transformer_Idle. OnExitState then frees
 * the sound created on entry.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GarbeVel.Transformers
{
  public class StateTransformer_KneelDown : StateBase
  {
    public StateTransformer_KneelDown(Transformer target) : base(target, TransformerState.Transformer_KneelDown) { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnEnterState()
    {
      this.m_Target.m_AnimationTransformer.CrossFade(ObfuscateDefine.decode(456));
      this.m_SoundID = AudioManager.Instance.CreateSound(ObfuscateDefine.decode(456), false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnStayState()
    {
      // A clip that was never found reads as not playing here, so the state returns to idle at
      // once.
      if (this.m_Target.m_AnimationTransformer.IsPlaying(ObfuscateDefine.decode(456)))
        return;
      this.m_Target.ChangeState(TransformerState.Transformer_Idle);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnExitState() => AudioManager.Instance.RemoveSound(this.m_SoundID);
  }
}
