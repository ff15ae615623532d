/*
 * Starts the game once by asking the car, information and localization proxies to load their
 * configs and counting down their success callbacks. When the count reaches zero it sends the
 * initialize-success command and the app-start notification. A failed load stops the countdown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using DG.Tweening;
using Debug = UnityEngine.Debug;

public class GameProxy : Proxy
{
	#region Varibles

	public const string PROXY_NAME = "GameProxy";

	private bool startGame = false;

	private List<IProxy> proxyList = new List<IProxy>();

	int _count = 0;

	#endregion
	#region Constructor & Destructor

	public GameProxy() : base(PROXY_NAME)
	{
	}

	#endregion

	#region Public

	/// <summary>
	/// 開始遊戲
	/// </summary>
	public void StartGame()
	{
		// 啟動遊戲
		if (startGame == false)
		{
			// Set before loading begins, so any later StartGame call does nothing, including one
			// made from inside a load callback.
			startGame = true;

			LoadAllConfig();

			// Ratio of a 1920-pixel reference width to the real screen width; a 1280-wide screen
			// gives 1.5.
			GlobalVariable.screenScaleRatio = 1920f / Screen.width;
		}
	}

	#endregion
	#region Private

	/// <summary>
	/// 載入所有設定檔
	/// </summary>
	void LoadAllConfig()
	{
		// Each proxy's LoadConfig is called through one list of IProxy; every proxy added must
		// implement it.
		proxyList.Add(GlobalFunction.GetProxy<CarProxy>(CarProxy.PROXY_NAME));
		proxyList.Add(GlobalFunction.GetProxy<InformationProxy>(InformationProxy.PROXY_NAME));
		proxyList.Add(GlobalFunction.GetProxy<LocalizationProxy>(LocalizationProxy.PROXY_NAME));

		// Set before any LoadConfig runs, because the shown proxies call back synchronously inside
		// the loop; with three proxies, the third success takes the count from 1 to 0 and starts
		// the game.
		_count = proxyList.Count;

		if (_count > 0)
		{
			foreach (var p in proxyList)
			{
				p.LoadConfig(OnLoadConfigFinish);
			}

			return;
		}

		// Reached only with an empty list, so the game starts without waiting for any callback.
		CallReadyToStart();
	}

	/// <summary>
	/// 當載入設定檔完成, 輪詢所有設定檔成功還是失敗
	/// </summary>
	/// <param name="isSuccess">If set to <c>true</c> is success.</param>
	private void OnLoadConfigFinish(bool isSuccess)
	{
		// A failure is logged but not counted, so _count stays above zero and this path never
		// reaches CallReadyToStart.
		if (isSuccess == false)
		{
			Debug.LogError("Load Config Fail!!!");
			return;
		}

		_count--;

		if (_count > 0)
		{
			return;
		}

		CallReadyToStart();
	}

	/// <summary>
	/// 告知遊戲啟動成功
	/// </summary>
	private void CallReadyToStart()
	{
		APIUtility.SendCommand(APICommand.InitializeSuccees, null);

		SendNotification(ApplicationFacade.APP_START);
	}

	#endregion
	#region Utility

	/// <summary>
	/// Load config from Resource
	/// </summary>
	public void LoadConfig(Action<bool> OnConfigLoaded)
	{
		// Unlike the other loaders, this one reports false when the asset is missing or
		// deserializes to null, and it keeps no parsed config.
		var strPath = "Config/Game_Config";
		TextAsset text = Resources.Load<TextAsset>(strPath);
		GameConfig gameConfig = null;

		if (text != null)
		{
			gameConfig = SerializeUtility.Deserialize<GameConfig>(text.text);
			text = null;
		}

		if (gameConfig != null)
		{
			if (OnConfigLoaded != null)
			{
				OnConfigLoaded(true);
			}
		} else
		{
			if (OnConfigLoaded != null)
			{
				OnConfigLoaded(false);
			}
		}
	}

	#endregion
}
