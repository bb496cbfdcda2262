// Stand-in for Unity's Transform and RectTransform: a plain hierarchy where a world position is
// the parent's position plus the local one (no scaling or rotation of children). Every
// GameObject carries a RectTransform; its layout values are plain serialized fields.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] private Transform parentField;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get => parentField;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            gameObject.Wake();
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 position
        {
            get => parentField == null ? m_LocalPosition : parentField.position + m_LocalPosition;
            set => m_LocalPosition = parentField == null ? value : value - parentField.position;
        }

        public Quaternion rotation
        {
            get => parentField == null ? m_LocalRotation : parentField.rotation * m_LocalRotation;
            set => m_LocalRotation = parentField == null ? value : Quaternion.Euler(value.eulerAngles - parentField.rotation.eulerAngles);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_AnchorMin = new Vector2(.5f, .5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(.5f, .5f);
        [SerializeField] private Vector2 m_OffsetMin;
        [SerializeField] private Vector2 m_OffsetMax;
        [SerializeField] private Vector2 m_SizeDelta;

        public Vector2 anchoredPosition
        {
            // This is the same as localPosition here, while Unity measures it from the anchors,
            // not from the parent's pivot.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        /// <summary>
        /// Offsets are stored apart from sizeDelta here, while in Unity setting an offset changes
        /// sizeDelta and anchoredPosition.
        /// </summary>
        public Vector2 offsetMin { get => m_OffsetMin; set => m_OffsetMin = value; }
        public Vector2 offsetMax { get => m_OffsetMax; set => m_OffsetMax = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        /// <summary>
        /// The rect is built from sizeDelta alone and centred. Unity also stretches it by the
        /// anchors and parent size and places it by the pivot.
        /// </summary>
        public Rect rect => new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y);

        /// <summary>Stand-in only: whether a screen (= world) point lies inside this rectangle.</summary>
        public bool Contains(Vector2 point)
        {
            var d = point - (Vector2)position;
            return Math.Abs(d.x) <= m_SizeDelta.x / 2 && Math.Abs(d.y) <= m_SizeDelta.y / 2;
        }
    }
}
