/*
 * Process-wide static state shared across the program. Main sets versionType before startup,
 * CarProxy reads it, and GlobalFunction fills the UI caches lazily.
 */
using UnityEngine;
using UnityEngine.UI;
public class GlobalVariable
{
    public static string version;//版本号
    public static CarType versionType;
    //UI Root
    public static GameObject uiRootObj;
    public static Canvas canvas;
    public static CanvasScaler canvasScaler;
    //UI摄像机
    public static Camera uiCamera;

    //屏幕缩放比例
    public static float screenScaleRatio;//总分辨率S4宽度/默认Canvas宽度
    public static string blueToothStatus;//蓝牙连接状态

    public static LanguageType languageType;

    public static int transformingState = 1;

    public static RenderingPath renderingPath = RenderingPath.Forward;
}
