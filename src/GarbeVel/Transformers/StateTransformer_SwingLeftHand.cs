/*
 * Crossfades to the left-hand swing clip under key 2414 and plays sound key 420, which
 * StateTransformer_SwingRightHand shares. OnStayState returns to Transformer_Idle once the clip
 * stops. OnExitState frees the sound by its saved ID.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GarbeVel.Transformers
{
  public class StateTransformer_SwingLeftHand : StateBase
  {
    public StateTransformer_SwingLeftHand(Transformer target) : base(target, TransformerState.Transformer_SwingLeftHand) { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnEnterState()
    {
      this.m_Target.m_AnimationTransformer.CrossFade(ObfuscateDefine.decode(2414));
      this.m_SoundID = AudioManager.Instance.CreateSound(ObfuscateDefine.decode(420), false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnStayState()
    {
      // The end of the state depends only on the clip, so the shared sound is removed on exit even
      // if it is still sounding.
      if (this.m_Target.m_AnimationTransformer.IsPlaying(ObfuscateDefine.decode(2414)))
        return;
      this.m_Target.ChangeState(TransformerState.Transformer_Idle);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnExitState() => AudioManager.Instance.RemoveSound(this.m_SoundID);
  }
}
