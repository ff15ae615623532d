/*
 * Loads the information config from a Resources text asset and returns the entry for the current
 * language, using the language enum's numeric value as an array index.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Patterns;
using Debug = UnityEngine.Debug;

public class InformationProxy : Proxy, IProxy
{
	#region Property

	public InformationConfig Config
	{
		get
		{
			return config;
		}
	}

	#endregion
	#region Varibles

	public const string PROXY_NAME = "InformationProxy";

	private InformationConfig config = null;

	#endregion
	#region Constructor & Destructor
	#endregion

	#region Public

	public InformationProxy() : base(PROXY_NAME)
	{
	}

	public void LoadConfig(Action<bool> OnConfigLoaded)
	{
		var strPath = "Config/Information_Config";
		TextAsset text = Resources.Load<TextAsset>(strPath);

		// A missing asset or a failed deserialization is logged, and the method returns without
		// invoking the callback, so only success is ever reported.
		if (text == null)
		{
			Debug.LogError(string.Format("Load config error. Path={0}", strPath));
			return;
		}

		config = SerializeUtility.Deserialize<InformationConfig>(text.text);
		text = null;

		if (config == null)
		{
			Debug.LogError(string.Format("Config convert error. InformationConfig={0}", config));
			return;
		}

		if (OnConfigLoaded != null)
		{
			OnConfigLoaded(true);
		}
	}

	public string GetInformation()
	{
		// The enum value is the index: a language value of 2 returns array_Information[2], and an
		// index past the end returns null.
		int index = (int)GlobalVariable.languageType;
		if (config == null)
		{
			Debug.LogError("Please LoadConfig first");
			return null;
		}
		if (config.array_Information == null || index >= config.array_Information.Length)
		{
			return null;
		}

		return config.array_Information[index];
	}

	#endregion
}
