// Stands in for UnityEngine.Material and Texture: a material keeps its colour, main texture and named float
// properties (such as "_Fade"); a texture is a blank asset. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Material : Object
	{
		private Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			m_Floats = new Dictionary<string, float>(source.m_Floats);
		}

		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

		public Texture mainTexture { get; set; }

		public void SetFloat(string propertyName, float value)
		{
			m_Floats[propertyName] = value;
		}

		// An unset property reads 0, as in Unity for a property the shader has at its default of 0.
		public float GetFloat(string propertyName)
		{
			float value;
			return m_Floats.TryGetValue(propertyName, out value) ? value : 0f;
		}
	}
}
