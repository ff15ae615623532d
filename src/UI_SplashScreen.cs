using UnityEngine;
using UnityEngine.UI;
public class UI_SplashScreen : BasePanel
{
    public RawImage RawImage_Splash;
    public RectTransform RawImageRoot;

    private IM_SplashScreen _splashmanager;
    private bool _complete;

    /// <summary>
    /// Seconds each splash image stays on screen.
    /// </summary>
    const float SPLASH_DURATION = 1.5f;

    public UI_SplashScreen() {
 
    }

    /// <summary>
    /// One instruction per image under RawImageRoot, each showing its texture on RawImage_Splash.
    /// </summary>
    void Start()
    {
        _splashmanager = new IM_SplashScreen(RawImage_Splash);
        foreach (Transform child in RawImageRoot)
        {
            RawImage image = child.GetComponent<RawImage>();
            if (image != null)
                _splashmanager.AddInstruction(new GarbeVel.Instruction.SplashScreenController.InstructionSplashScreen(RawImage_Splash, image.texture, SPLASH_DURATION));
        }
    }

    /// <summary>
    /// Hands the frame tick to the splash manager, which does the actual playback.
    /// </summary>
    void Update()
    {
        _splashmanager.Update();
    }
}
