/*
 * Passes language-change requests to the localization proxy. The constructor looks up the proxy
 * once and binds a single handler to two notification names, so either name changes the language
 * the same way.
 */
using PureMVC.Patterns;
using System.Runtime.CompilerServices;
using PureMVC.Interfaces;
using UnityEngine.Events;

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


    public LocalizationMediator()
    {
        m_mediatorName = MEDIATOR_NAME;
        // If no LocalizationProxy is found here, the field stays null and every later language
        // change throws.
        m_LocalizationProxy = Facade.RetrieveProxy(LocalizationProxy.PROXY_NAME) as LocalizationProxy;
        RegNotificationAndHandler(NotificationName.CHANGE_LANGUAGE, ChangeLocalizationLanguage);
        // The enum member's name is used as the second notification name.
        RegNotificationAndHandler(APICommand.ChangeLanguage.ToString(), ChangeLocalizationLanguage);
    }

    #region MVC

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ChangeLocalizationLanguage(INotification notification)
    {
        // The body must be a boxed int or LanguageType; any other boxed type makes the unboxing
        // cast throw.
        LanguageType type = (LanguageType)notification.Body;
        m_LocalizationProxy.ChangeLanguage(type);
    }


    #endregion
}
