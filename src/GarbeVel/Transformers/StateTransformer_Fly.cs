/*
 * Plays the fly animation and sound, triggers a glass-break effect on the front UI once, and
 * returns to Transformer_Idle when the animation stops. Entry resets the flag and start time that
 * OnStayState reads, so each new flight can show the effect again. Exit frees the sound.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GarbeVel.Transformers
{
  public class StateTransformer_Fly : StateBase
  {
    public StateTransformer_Fly(Transformer target) : base(target, TransformerState.Transformer_Fly) { }

    /// <summary>
    /// Keeps ShowGlassBreakEffect to at most one call per entry into this state.
    /// </summary>
    private bool m_GlassBroken;
    private float m_StartTime;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnEnterState()
    {
      this.m_GlassBroken = false;
      this.m_StartTime = Time.time;
      this.m_Target.m_AnimationTransformer.CrossFade(ObfuscateDefine.decode(478));
      this.m_SoundID = AudioManager.Instance.CreateSound(ObfuscateDefine.decode(478), false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnStayState()
    {
      // Example: a state entered at Time.time 10.0 shows the effect on the first OnStayState call
      // at or after 12.05, even if the animation has ended by then.
      if (!this.m_GlassBroken && Time.time - this.m_StartTime >= 2.05f)
      {
        Singleton<UIFrontManager>.Instance.ShowGlassBreakEffect();
        this.m_GlassBroken = true;
      }
      if (this.m_Target.m_AnimationTransformer.IsPlaying(ObfuscateDefine.decode(478)))
        return;
      this.m_Target.ChangeState(TransformerState.Transformer_Idle);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnExitState() => AudioManager.Instance.RemoveSound(this.m_SoundID);
  }
}
