/*
 * Plays the waist animation and sound, both under key 442. OnStayState keeps the state active
 * while that clip plays and switches to Transformer_Idle on the first call after it stops.
 * OnExitState frees the sound by the ID saved on entry.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GarbeVel.Transformers
{
  public class StateTransformer_Waist : StateBase
  {
    public StateTransformer_Waist(Transformer target) : base(target, TransformerState.Transformer_Waist) { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnEnterState()
    {
      this.m_Target.m_AnimationTransformer.CrossFade(ObfuscateDefine.decode(442));
      this.m_SoundID = AudioManager.Instance.CreateSound(ObfuscateDefine.decode(442), false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnStayState()
    {
      // A clip missing under this key counts as not playing, so the state ends right away.
      if (this.m_Target.m_AnimationTransformer.IsPlaying(ObfuscateDefine.decode(442)))
        return;
      this.m_Target.ChangeState(TransformerState.Transformer_Idle);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnExitState() => AudioManager.Instance.RemoveSound(this.m_SoundID);
  }
}
