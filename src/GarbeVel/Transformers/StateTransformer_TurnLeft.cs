/*
 * Crossfades to the left-turn clip under key 2394 and plays sound key 408, which
 * StateTransformer_TurnRight also uses. OnStayState returns to Transformer_Idle when the clip
 * stops. OnExitState frees the sound through m_SoundID.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GarbeVel.Transformers
{
  public class StateTransformer_TurnLeft : StateBase
  {
    public StateTransformer_TurnLeft(Transformer target) : base(target, TransformerState.Transformer_TurnLeft) { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnEnterState()
    {
      this.m_Target.m_AnimationTransformer.CrossFade(ObfuscateDefine.decode(2394));
      this.m_SoundID = AudioManager.Instance.CreateSound(ObfuscateDefine.decode(408), false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnStayState()
    {
      // A clip missing under this key reads as not playing, so the turn would end on the first
      // call.
      if (this.m_Target.m_AnimationTransformer.IsPlaying(ObfuscateDefine.decode(2394)))
        return;
      this.m_Target.ChangeState(TransformerState.Transformer_Idle);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnExitState() => AudioManager.Instance.RemoveSound(this.m_SoundID);
  }
}
