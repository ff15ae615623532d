/// <summary>
/// 指令基类
/// </summary>
public class InstructionBase<T> where T : class
{
    protected T m_Target; //指令执行目标

    public InstructionBase(T target)
    {
        m_Target = target;
    }

    //开始
    public virtual void Start()
    {
    }

    /// <summary>
    /// 执行
    /// </summary>
    public virtual void Execute()
    {
    }


    //检查完成条件
    public virtual bool CheckFinish()
    {
        // With no override, an instruction reports finished on its first check.
        return true;
    }

    //完成要做的事
    public virtual void Finish()
    {
    }

    //销毁
    public virtual void Dispose()
    {
        // After disposal m_Target is null, so later calls that use it would fail.
        m_Target = null;
    }
}

/// <summary>
/// 时间限定指令
/// </summary>
public class InstructionTimeLimit<T> : InstructionBase<T> where T : class
{
    /// <summary>
    /// Counted down by CheckFinish until it reaches zero or below.
    /// </summary>
    protected float m_Delay;     //开始时间
    protected float m_Duration;  //指令执行时间

    //无延迟，无执行时间
    public InstructionTimeLimit(T target) : base(target)
    {
        m_Delay = 0;
        m_Duration = 0;
    }

    //超时停止
    public InstructionTimeLimit(T target, float duration) : base(target)
    {
        m_Delay = 0;
        m_Duration = duration;
    }

    //延迟执行和超时停止
    public InstructionTimeLimit(T target, float delay, float duration) : base(target)
    {
        m_Delay = delay;
        m_Duration = duration;
    }

    //执行
    public override void Execute()
    {
        //延迟时间还没到，直接返回
        if (m_Delay > 0)
        {
            // The delay only gates subclasses here; the base Execute does no work either way.
            return;
        }
    }

    /// <summary>
    /// Spends the delay first, then the duration, subtracting one frame's deltaTime per call. It
    /// must be called every frame to finish. Example: delay 0.5 and duration 1 at 0.1s frames give
    /// roughly 15 false results before true.
    /// </summary>
    public override bool CheckFinish()
    {
        //如果当前还没到可执行时间
        if (m_Delay > 0)
        {
            m_Delay -= UnityEngine.Time.deltaTime;

            return false;
        }
        //如果还有剩余执行时间，继续执行
        if (m_Duration > 0)
        {
            m_Duration -= UnityEngine.Time.deltaTime;

            return false;
        }

        // Reached only once both counters are zero or below.
        return true;
    }
}
