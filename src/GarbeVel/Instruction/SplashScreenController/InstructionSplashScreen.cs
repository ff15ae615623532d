/*
 * Shows one splash image: Start runs the base start, puts the stored texture on the RawImage and
 * activates its GameObject, and Finish deactivates that GameObject again; the duration goes to the
 * base.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GarbeVel.Instruction.SplashScreenController
{
    public class InstructionSplashScreen : InstructionTimeLimit<RawImage>
    {
        Texture texture;

        public InstructionSplashScreen(RawImage target, Texture texture, float duration) : base(target, duration)
        {
            this.texture = texture;
        }

        public override void Start()
        {
            base.Start();
            m_Target.texture = texture;
            m_Target.gameObject.SetActive(true);
        }

        public override void Finish()
        {
            m_Target.gameObject.SetActive(false);
        }
    }
}
