using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class TestAnimation: MonoBehaviour
{
    public Animation animation1;
    public List<AnimationState> list_AnimationState1;
    public Animation animation2;
    public List<AnimationState> list_AnimationState2;
    public Rect pos;
    public string tips;

    private void Update()
    {
        if (animation1 != null)
        {
            // Key O reads index 12, so thirteen entries are needed; with fewer, the return leaves
            // Update entirely, so animation2's keys are also ignored that frame.
            if (list_AnimationState1.Count < 13)
            {
                return;
            }
            // GetKeyUp is true only on the frame the key is released, so each press triggers one
            // CrossFade, blending from whatever is playing into the named state.
            if (Input.GetKeyUp(KeyCode.Alpha1))
            {
                animation1.CrossFade(list_AnimationState1[0].name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha2))
            {
                animation1.CrossFade(list_AnimationState1[1].name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha3))
            {
                animation1.CrossFade(list_AnimationState1[2].name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha4))
            {
                animation1.CrossFade(list_AnimationState1[3].name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha5))
            {
                animation1.CrossFade(list_AnimationState1[4].name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha6))
            {
                animation1.CrossFade(list_AnimationState1[5].name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha7))
            {
                animation1.CrossFade(list_AnimationState1[6].name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha8))
            {
                animation1.CrossFade(list_AnimationState1[7].name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha9))
            {
                animation1.CrossFade(list_AnimationState1[8].name);
            }
            // Key 0 maps to index 9, because keys 1 to 9 already use indices 0 to 8.
            if (Input.GetKeyUp(KeyCode.Alpha0))
            {
                animation1.CrossFade(list_AnimationState1[9].name);
            }
            if (Input.GetKeyUp(KeyCode.Alpha0))
            {
                animation1.CrossFade(list_AnimationState1[9].name);
            }
            if (Input.GetKeyUp(KeyCode.U))
            {
                animation1.CrossFade(list_AnimationState1[10].name);
            }
            if (Input.GetKeyUp(KeyCode.I))
            {
                animation1.CrossFade(list_AnimationState1[11].name);
            }
            if (Input.GetKeyUp(KeyCode.O))
            {
                animation1.CrossFade(list_AnimationState1[12].name);
            }
        }
        if (animation2 != null)
        {
            // Q and E read indices 0 and 1, so two entries are required.
            if (list_AnimationState2.Count < 2)
            {
                return;
            }
            if (Input.GetKeyUp(KeyCode.Q))
            {
                animation2.CrossFade(list_AnimationState2[0].name);
            }
            if (Input.GetKeyUp(KeyCode.E))
            {
                animation2.CrossFade(list_AnimationState2[1].name);
            }
        }
    }

    /// <summary>
    /// Draws the tips text inside the pos rectangle on every GUI pass; GUIStyle.none gives it no
    /// background or padding.
    /// </summary>
    private void OnGUI()
    {
        GUI.Label(pos, tips, GUIStyle.none);
    }
}
