using UnityEngine;

/// <summary>
/// 本地化配置
/// </summary>
[System.Serializable]
public class LocalizationConfig
{
    /// <summary>
    /// Used when no data matches the chosen language.
    /// </summary>
    public LanguageType defaultType;//默认语言
    public LocalizationData[] array_LocalizationData;//本地化数据
}

/// <summary>
/// 本地化数据
/// </summary>
[System.Serializable]
public class LocalizationData
{
    public LanguageType type;//当前语言
    public LocalizationUIData[] array_LocalizationUIData;//本地化UI数据
}

/// <summary>
/// 本地化UI数据
/// </summary>
[System.Serializable]
public class LocalizationUIData
{
    /// <summary>
    /// Matched against a UI name to find which components to localize.
    /// </summary>
    public string uiName;//UI名称
    public LocalizationComponentData[] array_LocalizationComponentData;//本地化UI组件
}

/// <summary>
/// 本地化UI组件数据
/// </summary>
[System.Serializable]
public class LocalizationComponentData
{
    /// <summary>
    /// Name of the UGUI component inside that UI.
    /// </summary>
    public string name;//UGUI组件名称
    public string text;//文本显示
    public string image_normal;//图片（正常）
    public string image_highlighted;//图片（高亮）
    public string image_pressed;//图片（按下）
    public string image_disabled;//图片（禁用）
}
