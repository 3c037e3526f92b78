// Stands in for UnityEngine.Renderer, MeshRenderer, LineRenderer and MeshFilter: what an object is drawn with
// (materials, enabled, visibility, bounds). Nothing is drawn; a renderer starts with a blank material of its own.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Renderer : Component
	{
		// Materials made by the `material`/`materials` getters, with the renderer that owns each copy. A copy
		// of the object (Instantiate) shares the array, as in Unity, and makes its own copy on first access.
		private static readonly ConditionalWeakTable<Material, Renderer> s_Instances = new ConditionalWeakTable<Material, Renderer>();

		// A blank material of its own to start with (missing art).
		private Material[] m_Materials = new Material[] { new Material() { name = "Default-Material" } };
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				Material[] materials = (Material[])m_Materials.Clone();
				if (materials.Length == 0)
				{
					materials = new Material[1];
				}
				materials[0] = value;
				m_Materials = materials;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// The renderer's own copy of its first material, made on first use.
		public Material material
		{
			get
			{
				Material shared = sharedMaterial;
				if (shared == null)
				{
					return null;
				}
				Material instance = Own(shared);
				if (instance != shared)
				{
					sharedMaterial = instance;
				}
				return instance;
			}
		}

		public Material[] materials
		{
			get
			{
				Material[] materials = (Material[])m_Materials.Clone();
				bool changed = false;
				for (int i = 0; i < materials.Length; i++)
				{
					if (materials[i] != null)
					{
						Material instance = Own(materials[i]);
						changed |= instance != materials[i];
						materials[i] = instance;
					}
				}
				if (changed)
				{
					m_Materials = (Material[])materials.Clone();
				}
				return materials;
			}
		}

		private Material Own(Material shared)
		{
			Renderer owner;
			if (s_Instances.TryGetValue(shared, out owner) && ReferenceEquals(owner, this))
			{
				return shared;
			}
			Material instance = new Material(shared);
			instance.name = shared.name + " (Instance)";
			s_Instances.Add(instance, this);
			return instance;
		}

		// Visible while enabled on an active object (there is no view to leave).
		public bool isVisible
		{
			get { return m_Enabled && gameObject.activeInHierarchy; }
		}

		// A text's box grows with its text (see TextMesh); any other renderer is a unit box through its transform.
		public Bounds bounds
		{
			get
			{
				TextMesh text = ComponentLookup.Get<TextMesh>(gameObject);
				if (text != null)
				{
					return text.TextBounds(transform);
				}
				return Collider.WorldBounds(transform, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		private List<Vector3> m_Positions = new List<Vector3>();

		public void SetVertexCount(int count)
		{
			List<Vector3> positions = new List<Vector3>(m_Positions);
			while (positions.Count < count)
			{
				positions.Add(new Vector3(0f, 0f, 0f));
			}
			if (positions.Count > count)
			{
				positions.RemoveRange(count, positions.Count - count);
			}
			m_Positions = positions;
		}

		public void SetPosition(int index, Vector3 position)
		{
			// Unity ignores an index outside the vertex count.
			if (index >= 0 && index < m_Positions.Count)
			{
				m_Positions[index] = position;
			}
		}
	}

	public class MeshFilter : Component
	{
	}
}
