/*
 * Subscribes to the scene-change notification under a fixed mediator name, but its handler has an
 * empty body, so the notification has no effect here.
 */
using PureMVC.Patterns;
using System.Runtime.CompilerServices;
using PureMVC.Interfaces;
using UnityEngine.Events;

/// <summary>
/// 场景中介
/// </summary>
public class SceneMediator : BaseMediator
{
    #region 常量

    public const string MEDIATOR_NAME = "SceneMediator";

    #endregion


    public SceneMediator()
    {
        m_mediatorName = MEDIATOR_NAME;
        RegNotificationAndHandler(ApplicationFacade.CHANGE_SCENE, ChangeScene);
    }

    #region MVC
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ChangeScene(INotification notification)
    {
    }

    #endregion
}
