/// <summary>
/// Serializable so Unity's JSON utility can fill it from a config file.
/// </summary>
[System.Serializable]
public class CarConfig
{
    public CarData[] array_CarData;
}

[System.Serializable]
public class CarData
{
    public CarType type;
    public string resCar;//obj文件路径（资源）
    public string modelCar;//prefab路径（模型）
    public string modelTransformer;//Transformer路径（模型）
    public string modelAnim_Transforming;//变身动画路径（模型）
    public string modelAnim_Reset;//恢复动画路径（模型）
    public string cameraAnim_Transforming;//变身动画路径（相机）
    public string cameraAnim_Reset;//恢复动画路径（相机）
    public string controllerName;//控制器名称
    public float speed_Max; //最大限速
    public float speed_Min; //最小限速
    public float accelerate;    //加速度
    public float brakeAcc; //刹车减速度
    public float resistance;     //阻力
    /// <summary>
    /// Resistance is multiplied by this value after accelerating.
    /// </summary>
    public float accResistanceRatio; //加速后阻力增加倍数
    public float offset_Max; //最左右偏移限制
    public float turnSpeed_Max; //最大转弯速度
    public float turningFlag;   //转弯速度归零比率
    public float turningSpeedFlag_Max;    //衡量转弯速度为最大的参数
}
