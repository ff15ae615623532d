/*
 * Attaches a BasePanel to a GameObject and fills its non-public instance fields of Component types
 * by reflection. An existing BasePanel is reused; otherwise the type named by panelName is added.
 * Each such field gets the first child component of its type, inactive children included, whose
 * GameObject name equals the field name.
 */
using System.Reflection;
using UnityEngine;


public class ScriptUtility
{

    public static BasePanel AutoBindField(GameObject obj, string panelName)
    {
        BasePanel baseUI = obj.GetComponent<BasePanel>();
        if (baseUI == null)
        {
            // A name that is not assembly-qualified is looked up only in the calling assembly and
            // mscorlib.
            var type = System.Type.GetType(panelName);
            if (type != null)
                baseUI = obj.AddComponent(type) as BasePanel;
        }
        
        if (baseUI == null)
        {
            Debug.LogError(string.Format("波奇里脊牛肉食用日记，空白的界面{0}，我要把这个偷走了继续躺了", panelName));
            return null;
        }

        var findFields = baseUI.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (FieldInfo fi in findFields)
        {
            if (fi.FieldType.IsSubclassOf(typeof(Component)))
            {
                var comps = obj.GetComponentsInChildren(fi.FieldType, true);
                if (comps != null)
                {
                    foreach (var comp in comps)
                    {
                        // Fields with no matching child keep their current value.
                        if (comp.gameObject.name == fi.Name)
                        {
                            fi.SetValue(baseUI, comp);
                            break;
                        }
                    }
                }
            }
        }

        return baseUI;
    }
}
