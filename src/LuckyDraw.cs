using UnityEngine;
using System.Collections;

/// <summary>
/// The component of the LuckyDraw scene. GuiManager.UpdateAcornFieldsAmount writes the player's
/// acorns on its acornAmount text.
/// </summary>
public class LuckyDraw : MonoBehaviour {

	internal static LuckyDraw instance;

	public TextMesh acornAmount;

	public void Awake() {
		instance = this;
	}

	public void Start() {
		// The scene is ready: the loading text goes, and the acorn counter shows the player's acorns
		// in its resting colour.
		if (Loader.instance != null) {
			Loader.instance.HideLoadText();
		}
		GuiManager.instance.UpdateAFields(GuiManager.colorYellow);
	}
}
