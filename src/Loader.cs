using UnityEngine;
using System.Collections;

/// <summary>
/// The component of the Loader scene. GameManager.LoadScene sets nextScene and opens this scene;
/// the loader then loads nextScene. It lives on the object that shows the loading text, which is
/// kept over the load (DontDestroyOnLoad) so that the loading text stays up until the new scene
/// is ready and calls HideLoadText (GuiManager.LevelTouchAndMenus.cs, GuiManager.MapAndSelectSetup.cs).
/// </summary>
public class Loader : MonoBehaviour {

	internal static Loader instance;

	// The scene to load next; GameManager.LoadScene and the intro movie set it.
	internal static string nextScene = "MainMenu";

	// Debug builds only: DebugLog writes and the level shows its free victory button.
	internal static bool debugMode = false;

	public void Awake() {
		OwnAwake();
	}

	private void OwnAwake() {
		// A loader kept from the previous load gives way to this one.
		if (instance != null && instance != this) {
			Destroy(instance.gameObject);
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void Start() {
		Application.LoadLevel(nextScene);
	}

	/// <summary>
	/// Called by the loaded scene once it is set up: the loading text goes away.
	/// </summary>
	internal void HideLoadText() {
		gameObject.SetActive(false);
	}

	internal static void DebugLog(string text) {
		if (debugMode) {
			Debug.Log(text);
		}
	}
}
