using PureMVC.Patterns;
using System.Runtime.CompilerServices;
using PureMVC.Interfaces;
using Framework;
using XUI;
using UnityEngine.Events;
using XEngine;
using DOTweenTest;

/// <summary>
/// 本地化中介
/// </summary>
public class LocalizationMediator : BaseMediator
{
    #region 常量

     public const string MEDIATOR_NAME = "LocalizationMediator";

    #endregion


    #region 字段

    private LocalizationProxy m_LocalizationProxy = null;

    #endregion


    #region MVC

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ChangeLocalizationLanguage(INotification notification)
    {
        // The body must be a boxed int; any other boxed type makes the unboxing cast throw.
        LanguageType type = (LanguageType)(int)notification.Body;
        // Throws a null reference if the proxy field is still unset when this runs.
        m_LocalizationProxy.ChangeLanguage(type);
    }


    #endregion
}
