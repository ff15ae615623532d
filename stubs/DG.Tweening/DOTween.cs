// Stand-in for DOTween: DOLocalMoveX moves localPosition.x to the end value over the duration,
// frame by frame, driven by a hidden runner object as DOTween's own is.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Transform m_Target;
        internal float m_From, m_To, m_Duration, m_Elapsed;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            var t = new Tweener { m_Target = target, m_From = target.localPosition.x, m_To = endValue, m_Duration = duration };
            DOTweenComponent.Add(t);
            return t;
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent s_Instance;
        List<Tweener> m_Tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (s_Instance == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<DOTweenComponent>();
            }
            // A new tween here replaces any tween already running on this transform; DOTween would
            // run both.
            s_Instance.m_Tweens.RemoveAll(t => t.m_Target == tween.m_Target);
            s_Instance.m_Tweens.Add(tween);
        }

        void Update()
        {
            foreach (var t in m_Tweens.ToArray())
            {
                if (t.m_Target == null) { m_Tweens.Remove(t); continue; }
                t.m_Elapsed += Time.deltaTime;
                float k = t.m_Duration <= 0 ? 1 : Mathf.Min(1, t.m_Elapsed / t.m_Duration);
                var p = t.m_Target.localPosition;
                // Progress here is linear, unlike DOTween, whose default ease for a new tween is
                // OutQuad.
                p.x = t.m_From + (t.m_To - t.m_From) * k;
                t.m_Target.localPosition = p;
                if (k >= 1) m_Tweens.Remove(t);
            }
        }
    }
}
