/*
 * Turns the first child into a hidden template at Start, moved to the parent so the group no
 * longer lays it out. AddChild clones that template under this group, and Clear destroys every
 * child.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class HorizontalLayoutGroupExtends : HorizontalLayoutGroup
    {
        public GameObject template;
        Transform trans;

        void Start()
        {
            trans = this.transform;
            var child = trans.childCount > 0 ? trans.GetChild(0) : null;
            if (child != null)
            {
                template = child.gameObject;
                template.SetActive(false);

                child.SetParent(trans.parent);
            }
        }

        /// <summary>
        /// Needs Start to have run first, since trans is only set there.
        /// </summary>
        public GameObject AddChild()
        {
            if (template == null)
                return null;

            var clone = GameObject.Instantiate<GameObject>(template);
            clone.name = template.name;
            clone.transform.SetParent(trans);
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = template.transform.localScale;
            clone.SetActive(true);

            return clone;
        }

        public void Clear()
        {
            foreach (Transform t in trans)
            {
                // Destroy is deferred to the end of the frame, so childCount still includes these
                // children right after Clear.
                Destroy(t.gameObject);
            }
        }
    }
}
