using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 时间管理器（倒计时管理器)
/// </summary>
public partial class TimeManager : Singleton<TimeManager>
{
    /// <summary>
    /// Increases by one per timer; after uint overflow, ids start again at zero.
    /// </summary>
    private uint mark_ID;//标记ID

    private List<Timer> timer_list = new List<Timer>();//放置倒计时的列表

    /// <summary>
    /// 倒计时
    /// </summary>
    public partial class Timer
    {
        private uint id;//编号
        private float timeInterval;//倒计时间隔
        private float timeRemain;//倒计时剩余时间
        /// <summary>
        /// Zero or less means loop forever.
        /// </summary>
        private float count;//循环次数（<= 0 表示无限循环）

        public uint ID { get { return id; } }
        public float TimeInterval { get { return timeInterval; } }
        public float TimeRemain { get { return timeRemain; } set { timeRemain = value; } }
        public float Count { get { return count; } set { count = value; } }

        public Timer(uint id, float timeInterval, int count)
        {
            this.id = id;
            this.timeInterval = timeInterval;
            this.timeRemain = timeInterval;
            this.count = count;
        }
    }

    /// <summary>
    /// 添加一个单次计时器
    /// </summary>
    /// <param name="restTime">计时时间</param>
    /// <param name="action">计时结束执行的委托</param>
    /// <returns></returns>
    public uint AddTimer(float restTime, Action action)
    {
        return AddTimer(restTime, action, 1);
    }

    /// <summary>
    /// 添加一个多次计时器
    /// </summary>
    /// <param name="restTime">计时时间</param>
    /// <param name="action">计时结束执行的委托</param>
    /// <param name="count">调用的次数</param>
    /// <returns></returns>
    public uint AddTimer(float restTime, Action action, int count)
    {
        // The timer keeps its own count, but the closure below counts down the captured parameter,
        // not this field.
        Timer timer = new Timer(mark_ID++, restTime, count);//创建倒计时
        timer_list.Add(timer);//加入倒计时列表

        //添加到一个行为
        ActionManager.Add(() =>
        {
            // A stopped timer is gone from the list, so its delegate finishes and leaves
            // ActionManager.
            if (!timer_list.Exists((item) => { return item.ID == timer.ID; }))
            {
                return true;
            }

            //倒计时行为
            timer.TimeRemain -= Time.deltaTime;
            if (timer.TimeRemain > 0)
            {
                return false;
            }

            // With a count of zero or below, decrementing never reaches zero, so the timer repeats
            // forever.
            count--;
            //倒计时完成执行
            action();

            if (count == 0)
            {
                timer_list.Remove(timer);//将当前倒计时移除
                return true;
            }

            //重置倒计时
            timer.TimeRemain = timer.TimeInterval;
            return false;
        });

        return timer.ID;
    }

    /// <summary>
    /// 停止倒计时
    /// </summary>
    /// <param name="ID"></param>
    public void StopTimer(uint ID)
    {
        // Stops the countdown by removing the list entry; the per-frame delegate above sees it
        // missing and stops counting.
        timer_list.RemoveAll((item) => { return item.ID == ID; });
    }

    /// <summary>
    /// 获取倒计时时间
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public float GetTimerRemain(uint ID)
    {
        Timer timer = timer_list.Find((item) => { return item.ID == ID; });
        if (timer != null)
        {
            return timer.TimeRemain;
        }

        // Zero is returned both for an unknown id and for a timer that has just run out.
        return 0;
    }

    /// <summary>
    /// 本地时间（Ticks）转换时间戳（ms）
    /// </summary>
    /// <param name="ticks"></param>
    /// <returns></returns>
    public long LocalToUnixTime(long ticks)
    {
        // Local midnight of 1970-01-01, so the result is milliseconds since the epoch in local
        // time, not in UTC.
        DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));//获取1970的时间戳
        // 10000 ticks of 100 ns make one millisecond; 15000 ticks give 1 ms, since integer
        // division truncates.
        return (ticks - dateTimeStart.Ticks) / TimeSpan.TicksPerMillisecond;//返回时间戳
    }

    /// <summary>
    /// 时间戳（ms）转换本地时间
    /// </summary>
    /// <param name="unixTime"></param>
    /// <returns></returns>
    public DateTime UnixTimeToLocal(double unixTime)
    {
        // Uses the same local epoch, so this round-trips with LocalToUnixTime.
        DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));//获取1970的时间戳
        return dateTimeStart.AddMilliseconds(unixTime);//返回转换后的本地时间
    }
}
