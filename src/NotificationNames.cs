/// <summary>
/// Notification names: each value is its own member name.
/// </summary>
public static class NotificationName
{
    /// <summary>
    /// These texts are matched exactly, case included, as keys of the facade's observer table, so a
    /// sender and a handler must use the same constant or the same spelling.
    /// </summary>
    public const string CHANGE_LANGUAGE = "CHANGE_LANGUAGE";
    public const string CLOSE_UI = "CLOSE_UI";
    public const string CLOSE_UI_PANEL_END = "CLOSE_UI_PANEL_END";
    public const string Car_Disposed = "Car_Disposed";
    public const string Car_Initialized = "Car_Initialized";
    public const string Car_ModelLoaded = "Car_ModelLoaded";
    public const string Car_TurningRequest = "Car_TurningRequest";
    public const string Common_OpenPanel = "Common_OpenPanel";
    public const string Common_ResumeButtonProcessing = "Common_ResumeButtonProcessing";
    public const string Control_DirectionChanged = "Control_DirectionChanged";
    public const string Game_Exit = "Game_Exit";
    public const string Game_ForceSkip = "Game_ForceSkip";
    public const string LOAD_PANEL = "LOAD_PANEL";
    public const string NAVIGATOR_RETURN = "NAVIGATOR_RETURN";
    public const string ROTATE_NAVIGATE = "ROTATE_NAVIGATE";
    /// <summary>
    /// UI_MessageListMediator opens its message panel on this and shows the body as the panel's
    /// text.
    /// </summary>
    public const string SHOW_MESSAGE_NEED_INPUT = "SHOW_MESSAGE_NEED_INPUT";
    public const string SHOW_MESSAGE_NO_BUTTON = "SHOW_MESSAGE_NO_BUTTON";
    /// <summary>
    /// UI_MessageListMediator answers this with its ClosePanel.
    /// </summary>
    public const string SHOW_MESSAGE_TIP = "SHOW_MESSAGE_TIP";
    public const string UI_FRONT_CHANGE_ROTATE_RANGE = "UI_FRONT_CHANGE_ROTATE_RANGE";
    public const string UI_OPEN_INFORMATION = "UI_OPEN_INFORMATION";
    public const string UI_OPEN_PATTERN = "UI_OPEN_PATTERN";
}

/// <summary>
/// These are kept apart from NotificationName but share the same name space: only the text decides
/// which observers hear a notification.
/// </summary>
public static class NotificationDefine
{
    /// <summary>
    /// UI_MessageListMediator hides its panel on this only when the body string equals its panel
    /// name and the panel exists.
    /// </summary>
    public const string CLOSE_MessageList = "CLOSE_MessageList";
    public const string CLOSE_SceneLoading = "CLOSE_SceneLoading";
    public const string OPEN_PatternList = "OPEN_PatternList";
}

public static class NotificationType
{
    /// <summary>
    /// Main's "start the game": the same notification as LOAD_GAME.
    /// </summary>
    public const string Startup = ApplicationFacade.LOAD_GAME;
    public const string ApplicationFous = "ApplicationFous";
}

public static class ApplicationConstants
{
    /// <summary>
    /// This text differs from NotificationType.Startup, whose value comes from
    /// ApplicationFacade.LOAD_GAME, so an observer of one need not hear the other.
    /// </summary>
    public const string Startup = "Startup";
}

public static class GN
{
    public const string FinishedSplashScreen = "FinishedSplashScreen";
}

public static class E_NotificationType
{
    public const string UI_Voice = "UI_Voice";
    public const string GuideEffect_OldPlayer = "GuideEffect_OldPlayer";
}

public static class LocalizationNotify
{
    public const string ChangeLanguageFinish = "ChangeLanguageFinish";
}

public static class PatternNotify
{
    public const string AddInstruction = "AddInstruction";
    public const string ResetUI = "ResetUI";
    public const string Showdown = "Showdown";
    public const string ShutdownEnd = "ShutdownEnd";
}

public static class UINotificationNames
{
    public const string RESET_START_STOP_BUTTON = "RESET_START_STOP_BUTTON";
}

public static class AssetBundleDefine
{
    /// <summary>
    /// UI_MessageListMediator passes this to its base constructor, next to its mediator name.
    /// </summary>
    public const string UI_MessageList_OTHER = "UI_MessageList_OTHER";
}

public static class UIMediatorName
{
    public const string UI_MAINMENU = "UI_MAINMENU";
}

public static class StringDefine
{
    /// <summary>
    /// The UI_MainMenu method that hides the touch obstruct.
    /// </summary>
    public const string ClearSlowDown = "HideTouchObstruct";
}
