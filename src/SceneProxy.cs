/*
 * Proxy registered under a fixed name that loads a Unity scene named by a notification's body. A
 * null or empty name is logged as an error and no scene loads.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;

using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// 场景管理代理
/// </summary>
public class SceneProxy : Proxy, ISceneProxy
{
    public const string PROXY_NAME = "SceneProxy";//代理名称

    public SceneProxy() : base(PROXY_NAME)
    {

    }

    /// <summary>
    /// 切换场景
    /// </summary>
    /// <param name="notification"></param>
    public void ChangeScene(INotification notification)
    {
        // The cast throws if the body is a non-string object.
        string sceneName = (string)notification.Body;
        if (string.IsNullOrEmpty(sceneName))
        {
            Debug.LogError("Switching scenes, sceneName is null or empty !");
            return;
        }

        SceneManager.LoadScene(sceneName);//加载场景
    }

    #region 配置文件相关
    /// <summary>
    /// 加载配置文件
    /// </summary>
    public void LoadConfig(Action<bool> OnConfigLoaded)
    {

    }
    #endregion
}
