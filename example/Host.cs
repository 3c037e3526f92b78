// The host's hands on the running game, for the start (Program.cs) and the tests: load a scene, let time pass, tap
// an object, press the back key, read what is shown.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	static bool registered;
	static int urlsSeen;

	// Frames per second of the engine's step.
	const int FramesPerSecond = 30;
	// Frames a tap holds the button down and then waits after the release.
	const int TapFrames = 3;

	/// <summary>Registers the scene table (once), loads the scene and runs one frame.</summary>
	public static void Start(string scene)
	{
		if (!registered)
		{
			Scenes.Register();
			registered = true;
		}
		Engine.LoadScene(scene);
		Engine.Step();
	}

	/// <summary>Runs the frames of that many seconds (30 a second).</summary>
	public static void Wait(float seconds)
	{
		Steps((int)Math.Round(seconds * FramesPerSecond));
	}

	static void Steps(int frames)
	{
		for (int i = 0; i < frames; i++) Engine.Step();
	}

	/// <summary>
	/// Presses and releases the mouse on the active object of that name, at its screen point through the camera that
	/// shows its layer (GuiManager's touch camera first). Windows share their buttons' names: of those a camera shows,
	/// the first in its view. False when no such object has the name.
	/// </summary>
	public static bool Tap(string name)
	{
		GameObject first = null;
		foreach (GameObject go in Engine.Objects)
		{
			Camera camera = go.name == name && go.activeInHierarchy ? CameraFor(go.layer) : null;
			if (camera == null) continue;
			if (InView(camera, go)) return Tap(go);
			if (first == null) first = go;
		}
		return Tap(first);
	}

	/// <summary>The same on this object (copies of one template share a name); false when it is null.</summary>
	public static bool Tap(GameObject target)
	{
		if (target == null) return false;
		Camera camera = CameraFor(target.layer);
		if (camera == null) return false;
		Collider collider = Scenes.Own<Collider>(target);
		Vector3 world = collider != null ? collider.bounds.center : target.transform.position;
		Vector3 point = camera.WorldToScreenPoint(world);
		point = new Vector3(point.x, point.y, 0f);
		Input.SetMouse(point, true);
		Steps(TapFrames);
		Input.SetMouse(point, false);
		Steps(TapFrames);
		return true;
	}

	/// <summary>
	/// A finger pressed at a screen point (pixels from the bottom left), moved by the offset over ten frames, held a
	/// second and released: what drags the map and the scrolled lists.
	/// </summary>
	public static void Drag(Vector3 from, Vector3 by)
	{
		Input.SetMouse(from, true);
		Steps(TapFrames);
		for (int i = 1; i <= 10; i++)
		{
			Input.SetMouse(from + by * (i / 10f), true);
			Engine.Step();
		}
		Steps(FramesPerSecond);
		Input.SetMouse(from + by, false);
		Steps(TapFrames);
	}

	/// <summary>The back key (Escape): held one frame, then released.</summary>
	public static void Back()
	{
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step();
		Input.SetKey(KeyCode.Escape, false);
		Steps(TapFrames);
	}

	/// <summary>
	/// The texts of the active TextMeshes on layers an enabled camera shows, inside that camera's view (a window slid
	/// out of the view shows nothing), in object order.
	/// </summary>
	public static List<string> Texts()
	{
		List<string> texts = new List<string>();
		List<Camera> cameras = Cameras();
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy) continue;
			TextMesh text = Scenes.Own<TextMesh>(go);
			if (text == null || string.IsNullOrEmpty(text.text)) continue;
			foreach (Camera camera in cameras)
			{
				if ((camera.cullingMask & (1 << go.layer)) != 0 && InView(camera, go))
				{
					texts.Add(text.text);
					break;
				}
			}
		}
		return texts;
	}

	/// <summary>The scene's name, the texts shown, and the URLs opened since the last call.</summary>
	public static string Describe()
	{
		StringBuilder b = new StringBuilder();
		b.Append("scene: ").Append(Application.loadedLevelName).Append('\n');
		foreach (string text in Texts()) b.Append("  ").Append(text.Replace("\n", " / ")).Append('\n');
		if (urlsSeen > Application.openedURLs.Count) urlsSeen = 0;
		for (; urlsSeen < Application.openedURLs.Count; urlsSeen++) b.Append("URL: ").Append(Application.openedURLs[urlsSeen]).Append('\n');
		return b.ToString().TrimEnd('\n');
	}

	// Whether the object's place is inside the camera's view.
	static bool InView(Camera camera, GameObject go)
	{
		Vector3 view = camera.WorldToViewportPoint(go.transform.position);
		return view.x >= 0f && view.x <= 1f && view.y >= 0f && view.y <= 1f;
	}

	// The enabled cameras on active objects.
	static List<Camera> Cameras()
	{
		List<Camera> cameras = new List<Camera>();
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy) continue;
			Camera camera = Scenes.Own<Camera>(go);
			if (camera != null && camera.enabled) cameras.Add(camera);
		}
		return cameras;
	}

	// GuiManager's touch camera when it shows the layer (or it is the lists' layer), else the first enabled camera that
	// does.
	static Camera CameraFor(int layer)
	{
		Type gui = typeof(GuiManager);
		object manager = gui.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
		Camera touch = manager != null && (GuiManager)manager != null ? ((GuiManager)manager).touchCamera : null;
		// The lists, which their window's camera shows, take their touches through the touch camera too (sLayer).
		if (touch != null && touch.enabled && touch.gameObject.activeInHierarchy && ((touch.cullingMask & (1 << layer)) != 0 || layer == Scenes.List)) return touch;
		foreach (Camera camera in Cameras()) if ((camera.cullingMask & (1 << layer)) != 0) return camera;
		return null;
	}
}
