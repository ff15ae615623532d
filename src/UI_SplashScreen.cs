using UnityEngine;
using UnityEngine.UI;
public class UI_SplashScreen : BasePanel
{
    public RawImage RawImage_Splash;
    public RectTransform RawImageRoot;

    private IM_SplashScreen _splashmanager;
    private bool _complete;

    public UI_SplashScreen() {
 
    }

    /// <summary>
    /// Hands the frame tick to the splash manager, which does the actual playback.
    /// </summary>
    void Update()
    {
        _splashmanager.Update();
    }
}
