/*
 * Crossfades to the right-foot clip under key 2310 and plays sound key 488, the same sound
 * StateTransformer_LeftFoot uses. OnStayState returns to Transformer_Idle once the clip stops.
 * OnExitState frees the sound through m_SoundID.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GarbeVel.Transformers
{
  public class StateTransformer_RightFoot : StateBase
  {
    public StateTransformer_RightFoot(Transformer target) : base(target, TransformerState.Transformer_RightFoot) { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnEnterState()
    {
      this.m_Target.m_AnimationTransformer.CrossFade(ObfuscateDefine.decode(2310));
      this.m_SoundID = AudioManager.Instance.CreateSound(ObfuscateDefine.decode(488), false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnStayState()
    {
      // Only the clip is checked, so a sound that runs longer is removed on exit.
      if (this.m_Target.m_AnimationTransformer.IsPlaying(ObfuscateDefine.decode(2310)))
        return;
      this.m_Target.ChangeState(TransformerState.Transformer_Idle);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnExitState() => AudioManager.Instance.RemoveSound(this.m_SoundID);
  }
}
