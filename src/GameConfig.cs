public class GameConfig
{
    public float WheelAngle_Max;//方向盘在旋转方向上的最大角度
    /// <summary>
    /// The drag distance is divided by this value before the angle ratio is computed, so a larger
    /// value turns the wheel less.
    /// </summary>
    public float WheelDragSensitivity;//方向盘的拖拽灵敏度(方向盘拖拽距离除以拖拽灵敏度在特定数学计算函数后返回的角度比例)
    public float TurnBackSpeed;//回正速度
    public float GravitySensitivity;//陀螺仪灵敏度(旋转比例除陀螺仪)
    public float TurningPointerAngle;//转向指针到达的最大角度
    public int RoadSize;//道路模型尺寸
    public int RoadOffsetNum;//道路偏差修正值
}
