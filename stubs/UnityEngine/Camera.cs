// Stands in for UnityEngine.Camera: orthographic projection (every camera of this game's is) through the camera's transform
// (position and rotation; it looks along its forward, +z), its viewport rect on the host Screen and its culling mask.
// Nothing is drawn; the projections convert between world, viewport and screen points and make rays from the screen.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		// The viewport rect in screen pixels.
		public Rect pixelRect
		{
			get
			{
				Rect r = rect;
				return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
			}
		}

		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
		}

		// Viewport (0..1 across the view, z = distance in front of the camera) to camera space.
		private Vector3 ViewportToCamera(Vector3 v)
		{
			float h = orthographicSize;
			return new Vector3((v.x * 2f - 1f) * h * aspect, (v.y * 2f - 1f) * h, v.z);
		}

		private Vector3 CameraToViewport(Vector3 c)
		{
			float h = orthographicSize;
			return new Vector3((c.x / (h * aspect) + 1f) * 0.5f, (c.y / h + 1f) * 0.5f, c.z);
		}

		private Vector3 ScreenToViewport(Vector3 s)
		{
			Rect p = pixelRect;
			return new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z);
		}

		private Vector3 ViewportToScreen(Vector3 v)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}

		private Vector3 CameraToWorld(Vector3 c)
		{
			Vector3 r = Rotate(transform.rotation, c, false);
			Vector3 pos = transform.position;
			return new Vector3(pos.x + r.x, pos.y + r.y, pos.z + r.z);
		}

		private Vector3 WorldToCamera(Vector3 w)
		{
			Vector3 pos = transform.position;
			return Rotate(transform.rotation, new Vector3(w.x - pos.x, w.y - pos.y, w.z - pos.z), true);
		}

		// v rotated by the unit quaternion q (or by its inverse): v + 2w(u x v) + 2u x (u x v), u = (x, y, z).
		private static Vector3 Rotate(Quaternion q, Vector3 v, bool inverse)
		{
			float ux = inverse ? -q.x : q.x, uy = inverse ? -q.y : q.y, uz = inverse ? -q.z : q.z, w = q.w;
			float cx = uy * v.z - uz * v.y, cy = uz * v.x - ux * v.z, cz = ux * v.y - uy * v.x;
			float ccx = uy * cz - uz * cy, ccy = uz * cx - ux * cz, ccz = ux * cy - uy * cx;
			return new Vector3(v.x + 2f * (w * cx + ccx), v.y + 2f * (w * cy + ccy), v.z + 2f * (w * cz + ccz));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return CameraToWorld(ViewportToCamera(position));
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			return CameraToViewport(WorldToCamera(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewport(position));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreen(WorldToViewportPoint(position));
		}

		// A ray from the near plane through the screen point, along the camera's forward.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = ScreenToViewport(position);
			Vector3 origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(origin, Rotate(transform.rotation, new Vector3(0f, 0f, 1f), false));
		}
	}
}
