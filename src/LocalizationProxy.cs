/*
 * Loads the localization config from a Resources text asset and resolves data in three nested
 * lookups: by language, then by UI name within the current language, then by object name within
 * that UI. Each lookup is a linear search that returns the first match. A null at any level ends
 * the chain with null.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Patterns;
using Debug = UnityEngine.Debug;

public class LocalizationProxy : Proxy, IProxy
{
	#region Property

	public LocalizationConfig Config
	{
		get
		{
			return config;
		}
	}

	#endregion
	#region Varibles

	public const string PROXY_NAME = "LocalizationProxy";

	private LocalizationConfig config = null;

	#endregion
	#region Constructor & Destructor
	#endregion

	#region Public

	public LocalizationProxy() : base(PROXY_NAME)
	{
	}

	public void LoadConfig(Action<bool> OnConfigLoaded)
	{
		var strPath = "Config/Localization_Config";
		TextAsset text = Resources.Load<TextAsset>(strPath);

		// Failures are logged, and the method returns without calling the callback, so only
		// success is reported.
		if (text == null)
		{
			Debug.LogError(string.Format("Load config error. Path={0}", strPath));
			return;
		}

		config = SerializeUtility.Deserialize<LocalizationConfig>(text.text);
		text = null;

		if (config == null)
		{
			Debug.LogError(string.Format("Config convert error. LocalizationConfig={0}", config));
			return;
		}

		if (OnConfigLoaded != null)
		{
			OnConfigLoaded(true);
		}
	}

	public void ChangeLanguage(LanguageType type)
	{
		// The global is set before notifying, so listeners and later GetLocalizationUIData calls
		// see the new language.
		GlobalVariable.languageType = type;
		SendNotification(LocalizationNotify.ChangeLanguageFinish, type);
	}

	public LocalizationData GetLocalizationData(LanguageType type)
	{
		if (config == null)
		{
			return null;
		}

		var length = config.array_LocalizationData.Length;
		for (int i = 0; i < length; i++)
		{
			var datas = config.array_LocalizationData[i];

			// When types are duplicated, the earliest entry wins.
			if (datas.type == type)
			{
				return datas;
			}
		}

		return null;
	}

	public LocalizationUIData GetLocalizationUIData(string uiName)
	{
		if (config == null)
		{
			return null;
		}

		// Uses the global language rather than a parameter, so results follow the most recent
		// ChangeLanguage.
		var datas = GetLocalizationData(GlobalVariable.languageType);

		if (datas == null)
		{
			return null;
		}

		var length = datas.array_LocalizationUIData.Length;
		for (int i = 0; i < length; i++)
		{
			var data = datas.array_LocalizationUIData[i];

			if (data.uiName == uiName)
			{
				return data;
			}
		}

		return null;
	}

	public LocalizationComponentData GetLocalizationComponentData(string uiName, string objName)
	{
		if (config == null)
		{
			return null;
		}

		// For uiName "Menu" and objName "Title", this finds the Menu UI data in the current
		// language, then the component named Title within it.
		var datas = GetLocalizationUIData(uiName);

		if (datas == null)
		{
			return null;
		}

		var length = datas.array_LocalizationComponentData.Length;
		for (int i = 0; i < length; i++)
		{
			var data = datas.array_LocalizationComponentData[i];

			if (data.name == objName)
			{
				return data;
			}
		}

		return null;
	}

	#endregion
}
