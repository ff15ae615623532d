/*
 * Loads the car configuration for the build type in GlobalVariable.versionType and deserializes it
 * into a CarConfig. It then preloads a hidden model prefab for each non-Voice car. It keeps an
 * index to the selected car, which ChangeCar cycles through. CreateController loads that car's
 * controller prefab, adds a CarController and ties one shared RoadManager to it.
 * GetSelectedCarData, ChangeCar and CreateController all index m_carConfig, so LoadConfig must
 * have succeeded before any of them is called.
 */
using System;
using UnityEngine;
using PureMVC.Patterns;
using PlayGround;
using GarbeVel.Car;

public class CarProxy :Proxy ,IPlayGroundControllerEventListener, IProxy
{
    /// <summary>
    /// Name passed to the base Proxy; lookups such as GlobalFunction.GetProxy must use this same
    /// string.
    /// </summary>
    public const string PROXY_NAME = "CarProxy";
    public CarConfig Config
    {
        get
        {
            return m_carConfig;
        }
    }


    CarConfig m_carConfig ;
    /// <summary>
    /// Index of the selected car in array_CarData; it starts at 0 and ChangeCar keeps it wrapped
    /// into range.
    /// </summary>
    int m_nModelIndex;


    #region 生命周期

    //构造函数，PureMVC2.0兼容修改
    public CarProxy( ):base(PROXY_NAME)
    {
    }
    #endregion

    //初始化配置
    public void LoadConfig(Action<bool> OnConfigLoaded)
    {
        string strPath = null;
        // Only Voice, Transforming and Bluetooth map to a file; any other type leaves strPath
        // null.
        switch (GlobalVariable.versionType)
        {
            case CarType.Voice:
                strPath = FilePath.LocalConfigPath + LocalConfigName.carVoiceConfigDataName;
                break;
            case CarType.Transforming:
                strPath = FilePath.LocalConfigPath + LocalConfigName.carTransformingConfigDataName;
                break;
            case CarType.Bluetooth:
                strPath = FilePath.LocalConfigPath + LocalConfigName.carBluetoothConfigDataName;
                break;
        }

        TextAsset txt = Resources.Load<TextAsset>(strPath);
        if (txt == null)
        {
            Debug.LogError(string.Format("配置文件加载失败,path = {0}", strPath));

            // On a missing or unparsable file OnConfigLoaded is never called, so a caller waiting
            // on it gets no answer.
            return;
        }

        m_carConfig = SerializeUtility.Deserialize<CarConfig>(txt.text);

        txt = null;

        if (m_carConfig == null)
        {
            Debug.LogError(string.Format("配置文件解析失败,path = {0}", strPath));
        
            return;
        }

        for (int i = 0, nCount = m_carConfig.array_CarData.Length; i < nCount; i++)
        {
            CarData data = m_carConfig.array_CarData[i];
            // Voice cars get no preloaded model; every other car's prefab is hidden, registered
            // with UIFrontManager under its resCar name and given a Transformer set up with its
            // data.
            if (data.type != CarType.Voice)
            {
                // data is declared inside the loop body, so each callback captures its own entry
                // rather than the last one.
                XPrefabLoader.LoadPrefab(data.resCar, (obj) => {
                    obj.SetActive(false);
                    Singleton<UIFrontManager>.Instance.AddObject(data.resCar, obj);
                    Transformer transformer = obj.AddComponent<Transformer>();
                    transformer.Initialize(data);
                }, null);
            }
        }
        if (OnConfigLoaded != null)
        {
            // This point is only reached after a successful parse, so true is the only value this
            // method ever reports.
            OnConfigLoaded(true);
        }

    }

    //获取当前选中的车
    public CarData GetSelectedCarData()
    {
        // Needs a loaded config; m_nModelIndex is in range as long as it was last set by ChangeCar
        // on the same array.
        return m_carConfig.array_CarData[m_nModelIndex];
    }

    //切换Car
    public int ChangeCar(int offset)
    {
        // Example with 3 cars: index 0 and offset -1 give -1, plus 3 gives 2, and 2 % 3 stays 2;
        // index 2 and offset +1 give 3 % 3 = 0.
        int id = m_nModelIndex + offset;
        if (id < 0)
            id += m_carConfig.array_CarData.Length;
        id %= m_carConfig.array_CarData.Length;

        m_nModelIndex = id;
        return id;
    }

    // 根据指定的car id, 设置PlayGround.
    public void CreateController(GarbeVel.Car.ControlType controlType)
    {
        // Uses the currently selected car, whose controllerName names the prefab to load.
        CarData data = m_carConfig.array_CarData[m_nModelIndex];
        if (data == null)
            return;

        XPrefabLoader.LoadPrefab(data.controllerName, (carControllerObj) =>
        {
            CarController car = carControllerObj.AddComponent<CarController>();
            car.Initialize(data, controlType);

            // Reuses an existing RoadManager object and its RoadManager component, so one manager
            // follows the new car.
            GameObject roadManager = GameObject.Find("RoadManager");
            if (roadManager == null)
            {
                roadManager = new GameObject("RoadManager");
            }
            // The manager is reset to the origin whether it was found or newly created.
            roadManager.transform.localPosition = Vector3.zero;

            RoadManager rm = roadManager.GetComponent<RoadManager>();
            if (rm == null)
                rm = roadManager.AddComponent<RoadManager>();
            rm.Initialize(car.transform);
         },null);
    }
}
