/*
 * Counts frames in half-second windows of real time and shows the resulting frame rate as an
 * on-screen text label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Utility
{
    public class FPSCounter : MonoBehaviour
    {
        private int m_FrameCounter = 0;
        private float m_TimeCounter = 0.0f;
        private int m_LastFramerate = 0;
        private string m_Fps;
        private Rect m_Rect;
        // Use this for initialization

        private void Start()
        {
            // The first window ends half a second after start, measured in real time so the game's
            // time scale does not affect it.
            m_TimeCounter = Time.realtimeSinceStartup + 0.5f;
            // The label is drawn from the screen's top-left corner.
            m_Rect = new Rect(0, 0, Screen.width, Screen.height);
        }

        // Update is called once per frame
        private void Update()
        {
            m_FrameCounter++;
            if (Time.realtimeSinceStartup > m_TimeCounter)
            {
                // Doubles the frame count of a half-second window, e.g. 31 frames gives 62; the
                // window end advances by 0.5 instead of resetting to now, which keeps windows on a
                // fixed grid.
                m_LastFramerate = (int)(m_FrameCounter/0.5f);
                m_FrameCounter = 0;
                m_TimeCounter += 0.5f;
                m_Fps = string.Format("fps: {0}", m_LastFramerate);
            }
        }

        private void OnGUI()
        {
            GUI.Label(m_Rect, m_Fps, GUIStyle.none);
        }
    }
}
