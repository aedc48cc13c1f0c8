// Stand-in for UnityEngine (Unity engine): Transform (a real position/rotation/scale hierarchy) and RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Mul(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }

        // The inverse of localToWorldMatrix.
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Div(Vector3.one, m_LocalScale))
                    * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(m_LocalRotation), Vector3.one)
                    * Matrix4x4.TRS(-m_LocalPosition, Quaternion.identity, Vector3.one);
                return m_Parent == null ? local : local * m_Parent.worldToLocalMatrix;
            }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = m_LocalRotation * Mul(m_LocalScale, point) + m_LocalPosition;
            return m_Parent == null ? inParent : m_Parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
            return Div(Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition), m_LocalScale);
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// No check here stops a transform from being parented under itself or one of its own
        /// descendants, whereas Unity refuses such a parent.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                if (parent != null)
                {
                    // Under a zero scale the child keeps its own local scale on that axis.
                    Vector3 p = parent.lossyScale;
                    worldScale = new Vector3(p.x == 0f ? m_LocalScale.x : worldScale.x / p.x,
                        p.y == 0f ? m_LocalScale.y : worldScale.y / p.y, p.z == 0f ? m_LocalScale.z : worldScale.z / p.z);
                }
                m_LocalScale = worldScale;
            }
            if (go.m_InScene && wasActive != go.activeInHierarchy)
            {
                Scene.ChangeActive(go, !wasActive);
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, while Unity
        /// throws its own out-of-bounds exception.
        /// </summary>
        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        // A path of child names separated by '/'.
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place in this stub, whereas Unity reorders root objects
            // within the scene.
            if (m_Parent == null)
            {
                return;
            }
            List<Transform> siblings = m_Parent.m_Children;
            siblings.Remove(this);
            siblings.Insert(System.Math.Max(0, System.Math.Min(index, siblings.Count)), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        private static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        // Dividing by a zero scale gives zero rather than infinity.
        private static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    // The pivot sits at localPosition; anchoredPosition is measured from the anchor reference point in the parent's rect.
    // A root canvas covers the screen.
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 reference = AnchorReference();
                return new Vector2(m_LocalPosition.x - reference.x, m_LocalPosition.y - reference.y);
            }
            set
            {
                Vector2 reference = AnchorReference();
                m_LocalPosition = new Vector3(reference.x + value.x, reference.y + value.y, m_LocalPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get
            {
                Vector2 anchored = anchoredPosition;
                return new Vector3(anchored.x, anchored.y, m_LocalPosition.z);
            }
            set
            {
                anchoredPosition = new Vector2(value.x, value.y);
                m_LocalPosition = new Vector3(m_LocalPosition.x, m_LocalPosition.y, value.z);
            }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { KeepAnchored(() => m_SizeDelta = value); }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { KeepAnchored(() => m_Pivot = value); }
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { KeepAnchored(() => m_AnchorMin = value); }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { KeepAnchored(() => m_AnchorMax = value); }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = Size();
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        private Vector2 Size()
        {
            if (!(m_Parent is RectTransform) && gameObject.GetComponent<Canvas>() != null)
            {
                return new Vector2(Screen.width, Screen.height);
            }
            Vector2 parentSize = m_Parent is RectTransform p ? p.Size() : new Vector2(0f, 0f);
            return new Vector2(m_SizeDelta.x + parentSize.x * (m_AnchorMax.x - m_AnchorMin.x),
                m_SizeDelta.y + parentSize.y * (m_AnchorMax.y - m_AnchorMin.y));
        }

        private Vector2 AnchorReference()
        {
            if (!(m_Parent is RectTransform p))
            {
                return new Vector2(0f, 0f);
            }
            Vector2 size = p.Size();
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2((ax - p.m_Pivot.x) * size.x, (ay - p.m_Pivot.y) * size.y);
        }

        private void KeepAnchored(System.Action change)
        {
            Vector2 anchored = anchoredPosition;
            change();
            anchoredPosition = anchored;
        }
    }
}
