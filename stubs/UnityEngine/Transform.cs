// Stand-in for the Unity engine (Transform, RectTransform): only the members that the game's
// scripts, its scenes and the console host call.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps local values; position and rotation are world values worked out through the parents'
    /// position, rotation and scale.
    /// </summary>
    public class Transform : Component
    {
        Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(LossyScale(), point);
        }

        Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 scale = LossyScale();
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        Vector3 LossyScale()
        {
            return parent == null ? localScale : Vector3.Scale(parent.LossyScale(), localScale);
        }

        /// <summary>
        /// With worldPositionStays false the local values are kept, so the old position becomes
        /// the position relative to the new parent.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 keptPosition = position;
            Quaternion keptRotation = rotation;
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = keptPosition;
                rotation = keptRotation;
            }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        internal void CopyLocal(Transform original)
        {
            localPosition = original.localPosition;
            localRotation = original.localRotation;
            localScale = original.localScale;
        }
    }

    public class RectTransform : Transform
    {
    }
}
