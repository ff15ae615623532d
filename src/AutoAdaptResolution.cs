/*
 * Resizes this RectTransform's height from the ratio between the canvas scaler's reference aspect
 * and the screen aspect. It runs once at Start and, when updatePerFrame is set, again whenever the
 * screen size differs from the last size used.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 高分辨率兼容
/// </summary>
public class AutoAdaptResolution : MonoBehaviour
{
    public bool updatePerFrame = false;     //是否每一帧监测分辨率变化(一般会在游戏运行中动态改变分辨率时，才需要使用这个功能)
    private int mLastScreenWidth = 0;        //记录的屏幕大小
    private int mLastScreenHeight = 0;       //记录的屏幕大小
    private RectTransform thisTrans;        //根节点


    void Start()
    {
        thisTrans = this.transform as RectTransform;
        ResigterResolution();
    }


    void Update()
    {
        if (updatePerFrame)
        {
            // The recorded size is only updated after a successful resize, so a missing scaler
            // makes this check retry every frame.
            if (mLastScreenWidth != Screen.width || mLastScreenHeight != Screen.height)
            {
                ResigterResolution();
            }
        }
    }

    /// <summary>
    /// 根据屏幕宽高比调整节点高度
    /// </summary>
    void ResigterResolution()
    {
        if (thisTrans == null)
            return;

        var scaler = GlobalFunction.GetCanvasScaler();
        if (scaler == null)
            return;


        mLastScreenWidth = Screen.width;
        mLastScreenHeight = Screen.height;


        var curResolution = scaler.referenceResolution;
        float referenceAspect = curResolution.x / scaler.referenceResolution.y;


        float screenAspect = (float)mLastScreenWidth / (float)mLastScreenHeight;
        // E.g. a 1920x1080 reference on a 1440x1080 screen gives 1080 * 1.778 / 1.333 = 1440, and
        // the width is kept.
        float wantedHeight = curResolution.y * referenceAspect / screenAspect;

        thisTrans.sizeDelta = new Vector2(thisTrans.sizeDelta.x, wantedHeight);
    }

}
