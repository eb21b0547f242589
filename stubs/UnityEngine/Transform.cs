// Stand-in for the Unity engine's Transform: the parent/child tree with local and world position,
// rotation and scale (world = parent's transform applied to the local one).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { Self }

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

		public Vector3 position
		{
			get => m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			set => m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// Scales multiply axis by axis, ignoring rotation between levels; Unity's lossyScale also
		/// accounts for a rotated, unevenly scaled parent, so the two differ there.
		/// </summary>
		public Vector3 lossyScale => m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent is null ? v : m_Parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_Parent is not null) p = m_Parent.InverseTransformPoint(p);
			var v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(v.x / m_LocalScale.x, v.y / m_LocalScale.y, v.z / m_LocalScale.z);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		// Moves and turns along the object's own axes.
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += TransformDirection(translation);
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);

		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_Parent)) return;
			var before = Engine.Snapshot(m_GameObject);
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			m_Parent?.m_Children.Remove(this);
			m_Parent = parent;
			parent?.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				var ps = parent is null ? Vector3.one : parent.lossyScale;
				m_LocalScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
			Engine.Transition(before);
		}

		public Transform root { get { var t = this; while (t.m_Parent is not null) t = t.m_Parent; return t; } }
		public int childCount => m_Children.Count;
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, whereas
		/// Unity throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) => m_Children[index];
	}
}
