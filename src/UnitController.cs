using UnityEngine;
using System.Collections;

/// <summary>
/// The caged animal of a level's pre-show (the object tagged "unlock"). When the level unlocks
/// it, GuiManager.UnlockObject breaks the cage and runs Unlock: the animal jumps free and cheers.
/// </summary>
public class UnitController : MonoBehaviour {

	internal Animation thisAnimation;

	public void Awake() {
		thisAnimation = GetComponent<Animation>();
	}

	internal IEnumerator Unlock() {
		thisAnimation.Play("jump");
		yield return new WaitForSeconds(thisAnimation["jump"].clip.length);
		thisAnimation.CrossFade("cheer", 0.1f);
	}
}
