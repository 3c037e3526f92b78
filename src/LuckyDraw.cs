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
}
