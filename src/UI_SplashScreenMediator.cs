/*
 * Shows the splash panel when the application starts and closes it when the splash screen
 * finishes.
 */
#region Using Declarations
#endregion

using PureMVC.Interfaces;
using UnityEngine;

public class UI_SplashScreenMediator : UIMediator
{
    #region Member Properties
    public UI_SplashScreen Panel { get { return m_Panel as UI_SplashScreen; } }
    #endregion

    #region Public Properties
    public const string MEDIATOR_NAME = "UI_SplashScreenMediator";
    #endregion

    #region Methods
    public UI_SplashScreenMediator() : base(MEDIATOR_NAME, "UI_SplashScreen")
    {
        RegNotificationAndHandler(ApplicationFacade.APP_START, OpenPanel);
        RegNotificationAndHandler(GN.FinishedSplashScreen, ClosePanel);
    }

    public void OpenPanel(INotification notification)
    {
        base.OpenPanel(notification);
    }

    public void ClosePanel(INotification notification)
    {
        base.ClosePanel(notification);
        // Runs after the panel closes, so assets used only by that panel can be released; the
        // scene loading screen is then closed.
        Resources.UnloadUnusedAssets();
        this.SendNotification(NotificationDefine.CLOSE_SceneLoading);
    }
    #endregion
}
