// Stands in for UnityEngine.TextMesh, TextAnchor, TextAlignment and Font: a 3D text that keeps its text and
// layout settings. Its renderer's bounds grow with the text: width = characters of the longest line (but its
// trailing spaces, which draw nothing) times characterSize times a fixed per-character width, height = lines times
// characterSize times a fixed line height.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2
	}

	public class Font : Object
	{
	}

	// As in Unity, a text is drawn by a MeshRenderer, added with it.
	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		// The fixed glyph metrics of the stand-in, in local units at characterSize 1.
		internal const float CharacterWidth = 1f;
		internal const float LineHeight = 1.5f;

		public string text { get; set; } = string.Empty;
		public Font font { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
		public TextAlignment alignment { get; set; } = TextAlignment.Left;

		// The text's box through the transform; the anchor says which point of the box sits at the position.
		internal Bounds TextBounds(Transform t)
		{
			float width = 0f;
			float height = 0f;
			if (!string.IsNullOrEmpty(text))
			{
				string[] lines = text.Split('\n');
				int longest = 0;
				foreach (string line in lines)
				{
					longest = System.Math.Max(longest, line.TrimEnd(' ').Length);
				}
				width = longest * characterSize * CharacterWidth;
				height = lines.Length * characterSize * LineHeight * lineSpacing;
			}
			int column = (int)anchor % 3;
			int row = (int)anchor / 3;
			float x = column == 0 ? width * 0.5f : column == 2 ? -width * 0.5f : 0f;
			float y = row == 0 ? -height * 0.5f : row == 2 ? height * 0.5f : 0f;
			return Collider.WorldBounds(t, new Vector3(x, y, 0f), new Vector3(width, height, 0f));
		}
	}
}
