// Part of the stand-in for the Unity engine: Transform and RectTransform (positions add up along parents).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform parentTF;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // Parent scale and rotation are ignored, unlike in Unity.
            get { return parentTF == null ? localPosition : parentTF.position + localPosition; }
            set { localPosition = parentTF == null ? value : value - parentTF.position; }
        }

        public Transform parent
        {
            get { return parentTF; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentTF == null ? this : parentTF.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentTF != null)
                parentTF.children.Remove(this);
            parentTF = p;
            if (p != null)
                p.children.Add(this);
            if (worldPositionStays)
                position = world;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public void SetAsLastSibling()
        {
            if (parentTF != null)
            {
                parentTF.children.Remove(this);
                parentTF.children.Add(this);
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Here this is just localPosition; in Unity it is measured from the anchors.
        /// </summary>
        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }
    }
}
