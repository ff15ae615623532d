using System.Collections.Generic;


/// <summary>
/// A per-frame action; returning true means it is finished and leaves the list.
/// </summary>
public delegate bool ActionAsync();

/// <summary>
/// 行为管理器
/// </summary>
public static class ActionManager
{
    /// <summary>
    /// Guarded by locks so Add can run from other threads; the update loop itself runs on one
    /// caller.
    /// </summary>
    private static List<ActionAsync> action_List;//放置委托的列表
    private static List<ActionAsync> tempRemove_List;//后面需要移除的委托列表

    /// <summary>
    /// 静态构造函数
    /// </summary>
    static ActionManager()
    {
        action_List = new List<ActionAsync>();//实例化
        tempRemove_List = new List<ActionAsync>();//实例化
    }

    /// <summary>
    /// 加入委托
    /// </summary>
    /// <param name="action"></param>
    public static void Add(ActionAsync action)
    {
        lock (action_List)//加线程锁
        {
            action_List.Add(action);//加入委托
        }
    }

    /// <summary>
    /// 行为管理器每帧驱动
    /// </summary>
    public static void Update()
    {
        // The removal list is shared static state, so Update must not be re-entered while it runs.
        tempRemove_List.Clear();//清空需要移除的列表

        ActionAsync[] actionTempArray;//临时数组

        lock (action_List)//加线程锁
        {
            // Runs a snapshot so delegates added during this pass start next frame and are never
            // skipped or doubled.
            actionTempArray = action_List.ToArray();//转换成数组
        }

        int actionTempArrayLen = actionTempArray.Length;
        //执行委托
        for (int i = 0; i < actionTempArrayLen; i++)
        {
            ActionAsync action = actionTempArray[i];
            if (action == null)//空委托直接移除
            {
                tempRemove_List.Add(action);
                continue;
            }

            // A delegate returns true to say it has finished; false keeps it running next frame.
            if (action())//如果当前委托为TRUE，说明此委托已经完成，加入后面需要移除的列表
            {
                tempRemove_List.Add(action);
                continue;
            }
        }

        //移除已经完成的行为
        lock (action_List)//加线程锁
        {
            int tempRemove_CountTemp = tempRemove_List.Count;
            for (int i = 0; i < tempRemove_CountTemp; i++)
            {
                // Remove takes only the first match, so a delegate added twice needs two finishes
                // to leave.
                action_List.Remove(tempRemove_List[i]);
            }
        }
    }
}
