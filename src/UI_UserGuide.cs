/*
 * Builds a table of the guide groups under UserGuide, keyed by name, then plays one group at a
 * time as a sequence of hints with one child shown per step. ShowUserGuide activates the named
 * group, hides the others, turns off front touch input and moves this panel to the front. Each
 * Next call advances one hint. Past the last hint, HideUserGuide removes and destroys every group
 * whose name starts with the finished group's prefix, turns touch back on, and sends a
 * notification once no groups remain. Initialize must run before ShowUserGuide, because it creates
 * the table.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_UserGuide : BasePanel
{
    public	Image	Image_Touch;
    public	RectTransform	UserGuide;
    public	Toggle	Toggle_DontShow;
    
    /// <summary>
    /// Keyed by child name. When two children share a name, only the first one is kept.
    /// </summary>
    private Dictionary<string, GameObject> m_DicGuideBox;
    /// <summary>
    /// Null whenever no guide is playing, which makes Next do nothing.
    /// </summary>
    private Transform m_CurrGuideGroupTra;
    //当前指示物的索引
    private int m_CurrInstructionIndex;

    private bool m_IsShow;


    public void Initialize()
    {
        if (m_IsShow)
        {
            return;
        }

        if (UserGuide == null)
        {
            return;
        }

        m_DicGuideBox = new Dictionary<string, GameObject>();
        for (int i = 0; i < UserGuide.childCount; i++)
        {
            Transform tempTransform = UserGuide.GetChild(i);

            if (m_DicGuideBox.ContainsKey(tempTransform.name))
            {
                continue;
            }

            m_DicGuideBox.Add(tempTransform.name, tempTransform.gameObject);
        }
    }

    //显示的界面SetActive  并且显示提示走向
    public void ShowUserGuide(string panelName)
    {
        GameObject guideObj;
        if (m_DicGuideBox.TryGetValue(panelName, out guideObj))
        {
            foreach (KeyValuePair<string, GameObject> item in m_DicGuideBox)
            {
                GameObject tempValue = item.Value;


                if (item.Key == panelName)
                {
                    UIFrontManager.Instance.SetTouchEnabled(false);

                    m_CurrGuideGroupTra = tempValue.transform;

                    m_CurrInstructionIndex = 0;

                    m_CurrGuideGroupTra.gameObject.SetActive(true);
                    Image_Touch.gameObject.SetActive(true);
                    Toggle_DontShow.gameObject.SetActive(true);
                }
                else
                {
                    if (tempValue.activeSelf)
                    {
                        tempValue.SetActive(false);
                    }
                }
            }

            // Index 0 shows only the first hint in the group and hides the rest; a group with no
            // hints ends at once, after the loop, as it removes groups from the dictionary.
            Next_Private(m_CurrInstructionIndex);

            // Moving to the last sibling index draws this panel above the other children of the
            // same parent.
            Transform parentTra = transform.parent;
            if (parentTra != null)
            {
                transform.SetSiblingIndex(parentTra.childCount - 1);
            }
        }
    }

    public void Next()
    {
        if (m_CurrGuideGroupTra == null)
        {
            return;
        }

        // Pre-increment: from index 0, the first call shows the second hint. Once the index
        // reaches the child count, the guide hides.
        Next_Private(++m_CurrInstructionIndex);
    }

    public int GetToggleValue()
    {
        // A checked toggle returns 0 and an unchecked one returns 1.
        return Toggle_DontShow.isOn ? 0 : 1;
    }

    public void SetToggleValue(bool value)
    {
        Toggle_DontShow.isOn = value;
    }

    //如果索引超过指示数目 隐藏指导，否则只显示当前指示
    void Next_Private(int currInsIndex)
    {
        if (m_CurrGuideGroupTra == null)
        {
            return;
        }

        //当前的指示征集数目
        int tempChildCount = m_CurrGuideGroupTra.childCount;

        // For example, a group with 3 hints shows indices 0 to 2, and index 3 ends the guide.
        if (currInsIndex >= tempChildCount)
        {
            HideUserGuide();
            return;
        }

        for (int i = 0; i < tempChildCount; i++)
        {
            Transform tempChild = m_CurrGuideGroupTra.GetChild(i);
            // Exactly one hint in the group is active at a time.
            tempChild.gameObject.SetActive(i == currInsIndex);
        }
    }

    //隐藏
    private void HideUserGuide()
    {
        if (m_CurrGuideGroupTra == null)
        {
            return;
        }

        //同一组指导的名字前缀
        string tempPrefix = m_CurrGuideGroupTra.name;
        // For example, "A_B_C" gives the prefix "A_B", while a name with two or fewer parts is
        // used whole. Matching is a plain StartsWith, so any key that begins with that text is
        // also removed.
        string []tempStrArray = tempPrefix.Split('_');
        if (tempStrArray.Length > 2)
        {
            tempPrefix = string.Join("_", tempStrArray, 0, 2);
        }

        // Keys are gathered first because removing from a Dictionary while enumerating it throws.
        List<string> keyList = new List<string>();
        foreach (string key in m_DicGuideBox.Keys)
        {
            if (key.StartsWith(tempPrefix))
            {
                keyList.Add(key);
            }
        }
        for (int i = 0; i < keyList.Count; i++)
        {
            string tempKey = keyList[i];
            m_DicGuideBox.Remove(tempKey);

            Transform tempTran = UserGuide.FindChild(tempKey);

            if (tempTran != null)
            {
                Destroy(tempTran.gameObject);
            }
        }

        Image_Touch.gameObject.SetActive(false);
        Toggle_DontShow.gameObject.SetActive(false);

        m_CurrGuideGroupTra = null;
        m_CurrInstructionIndex = 0;

        // Sent only when the finished groups were the last ones left in the table.
        if (m_DicGuideBox.Count == 0)
        {
            GlobalFunction.SendNotification(E_NotificationType.GuideEffect_OldPlayer, true);
        }

        // Pairs with the SetTouchEnabled(false) call in ShowUserGuide.
        UIFrontManager.Instance.SetTouchEnabled(true);
    }
}
