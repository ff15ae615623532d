/// <summary>
/// The car lines the game ships for; each has its own car config.
/// </summary>
public enum CarType
{
    Bluetooth,
    Transforming,
    Voice,
}

public enum ButtonTriggerType
{
    Down,
    Up,
}

/// <summary>
/// The languages of Localization_Config, in its order: the value indexes per-language arrays.
/// </summary>
public enum LanguageType
{
    English,
    Chinese,
}

public enum FormPath
{
    main_form,
}
