/*
 * Sizes a background and a layout group's rect along the group's direction from the number of this
 * object's direct children. Each child takes contentSize, with one spacing gap between and around
 * them, and the inner rect drops the two outer gaps. Reposition counts the children and hands the
 * number on; with zero children the background is just hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayoutGroupAdapter : MonoBehaviour
{
    public HorizontalOrVerticalLayoutGroup layoutGroup;
    public RectTransform layoutGroupTrans;
    public RectTransform backgroundTrans;
    public int contentSize; //每个Child大小(width or height)
    Transform trans;

    /// <summary>
    /// 根据子节点数量重新设置大小
    /// </summary>
    public void Reposition()
    {
        RepositionCount(GetChildCount());
    }

    void RepositionCount(int count)
    {
        // Only the background is hidden, and layoutGroupTrans keeps its last size.
        if (count == 0)
        {
            if (backgroundTrans != null)
                backgroundTrans.gameObject.SetActive(false);
            return;
        }

        // A null group or another group type leaves both rects as they are.
        if (layoutGroup is HorizontalLayoutGroup)
        {
            // E.g. 3 children of 100 with spacing 10 give width = 300 + 4 * 10 = 340 and inner =
            // 340 - 20 = 320; fractions are dropped by the int casts.
            int width = (int)(count * contentSize + (count + 1) * layoutGroup.spacing);
            int innerWidth = (int)(width - layoutGroup.spacing * 2);

            if (backgroundTrans != null)
            {
                backgroundTrans.gameObject.SetActive(true);
                backgroundTrans.sizeDelta = new Vector2(width, backgroundTrans.sizeDelta.y);
            }

            if (layoutGroupTrans != null)
                layoutGroupTrans.sizeDelta = new Vector2(innerWidth, layoutGroupTrans.sizeDelta.y);
        }
        else if (layoutGroup is VerticalLayoutGroup)
        {
            int height = (int)(count * contentSize + (count + 1) * layoutGroup.spacing);
            int innerHeight = (int)(height - layoutGroup.spacing * 2);

            if (backgroundTrans != null)
            {
                backgroundTrans.gameObject.SetActive(true);
                backgroundTrans.sizeDelta = new Vector2(backgroundTrans.sizeDelta.x, height);
            }

            if (layoutGroupTrans != null)
                layoutGroupTrans.sizeDelta = new Vector2(layoutGroupTrans.sizeDelta.x, innerHeight);
        }
    }

    int GetChildCount()
    {
        trans = transform;
        if (trans != null)
        {
            return trans.childCount;
        }

        return 0;
    }
}
