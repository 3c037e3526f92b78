using UnityEngine;
using System.Collections;

/// <summary>
/// The scene camera. In a level it pans over the level (MoveTo, MoveToSmooth, MoveToInstant,
/// MoveToStartPos) and, once the level runs, follows the hero (FollowTarget, started by name in
/// GuiManager.LevelUI.cs). rightBorder is the world x of the right edge of what it shows.
/// </summary>
public class CameraController : MonoBehaviour {

	internal static CameraController instance;

	internal Camera thisCamera;
	internal Transform thisTransform;
	internal AudioListener audioListener;
	// The culling mask the scene set; GameManager.LoadScene puts it back before leaving.
	internal int defaultCulling;
	// World x of the right edge of the view at depth z = 0.
	internal float rightBorder;
	// How much wider than the 7.5-unit half-width base (the same base GuiManager uses) the view
	// is on this screen; pans to the level's end stop this much earlier so the end stays on screen.
	internal float widthOffset;
	// False while MoveTo or MoveToSmooth moves the camera; setting it true stops the move.
	internal bool moveFinished = true;

	// The camera's place when the scene starts: the left start of the level.
	Vector3 startPos;
	// Units per second of MoveTo, and the easing factors of MoveToSmooth and FollowTarget.
	float moveSpeed = 12f;
	float smoothFactor = 2f;
	float followFactor = 4f;

	public void Awake() {
		OwnAwake();
	}

	private void OwnAwake() {
		instance = this;
		thisTransform = transform;
		thisCamera = GetComponent<Camera>();
		audioListener = GetComponent<AudioListener>();
		defaultCulling = thisCamera.cullingMask;
		startPos = thisTransform.position;
		widthOffset = ViewportX(1f) - ViewportX(0.5f) - 7.5f;
		rightBorder = ViewportX(1f);
	}

	public void LateUpdate() {
		rightBorder = ViewportX(1f);
	}

	// World x of a viewport x on the plane z = 0.
	float ViewportX(float viewportX) {
		return thisCamera.ViewportToWorldPoint(new Vector3(viewportX, 0.5f, Mathf.Abs(thisTransform.position.z))).x;
	}

	/// <summary>
	/// Pans at moveSpeed to x; moveFinished turns true on arrival, or stops the pan when set.
	/// </summary>
	internal IEnumerator MoveTo(float x) {
		moveFinished = false;
		while (!moveFinished) {
			MoveToInstant(Mathf.MoveTowards(thisTransform.position.x, x, moveSpeed * Time.deltaTime));
			if (thisTransform.position.x == x) {
				moveFinished = true;
			} else {
				yield return null;
			}
		}
	}

	/// <summary>
	/// Pans to x slowing down on the way; moveFinished turns true on arrival, or stops the pan
	/// when set.
	/// </summary>
	internal IEnumerator MoveToSmooth(float x) {
		moveFinished = false;
		while (!moveFinished) {
			if (Mathf.Abs(x - thisTransform.position.x) < 0.01f) {
				MoveToInstant(x);
				moveFinished = true;
			} else {
				MoveToInstant(thisTransform.position.x + (x - thisTransform.position.x) * Mathf.Clamp(Time.deltaTime * smoothFactor, 0f, 1f));
				yield return null;
			}
		}
	}

	internal void MoveToInstant(float x) {
		thisTransform.position = new Vector3(x, thisTransform.position.y, thisTransform.position.z);
		rightBorder = ViewportX(1f);
	}

	internal void MoveToStartPos() {
		MoveToInstant(startPos.x);
	}

	/// <summary>
	/// Stops a running pan where it is (a touch ending stops camera movement).
	/// </summary>
	internal void CameraMoveStop() {
		moveFinished = true;
	}

	/// <summary>
	/// Keeps the hero in view while no pan runs, between the start and the level's end.
	/// </summary>
	IEnumerator FollowTarget() {
		while (true) {
			if (moveFinished && PlayerController.instance != null) {
				float x = Mathf.Clamp(PlayerController.instance.thisTransform.position.x, startPos.x, GameManager.instance.levelWidthOriginal + 11.95f - widthOffset);
				MoveToInstant(thisTransform.position.x + (x - thisTransform.position.x) * Mathf.Clamp(Time.deltaTime * followFactor, 0f, 1f));
			}
			yield return null;
		}
	}
}
