/*
 * Drives the orthographic battle camera, moving it only along z. Awake registers the singleton and
 * scales the view size to the screen, and Start reads the scroll borders. Each Update either pins
 * the camera to the preparation point, follows a hero, the support position or the best view
 * point, or scrolls by drag. It then clamps the view inside the borders with CameraAdjust and
 * applies shake by pulsing the orthographic size.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

[Serializable]
public class MainCamera : MonoBehaviour {
	[NonSerialized]
	public static MainCamera singleTon;
	public Transform myTF;
	public float lerpSpeed;
	public float lerpSpeedForRts;
	public float maxMoveSpeed;
	public float maxMoveSpeedForRts;
	public Camera myCamera;
	public float myCameraSize;
	public float shakeVaule;
	public float shakeFactor;
	public float shakeMax;
	public float heroMoveZ;
	public float lastHeroZ;
	public float camMoveRate;
	public Transform camUpBorder;
	public Transform camDownBorder;
	public float camUpBorderY;
	public float camDownBorderY;
	public float fakeFollowPosition;
	public float cameraSpringEffect;
	public bool followingPlayer;
	public Vector3 followingPoint;
	public bool lastIsOnUpOfPlayer;
	public UIRoot adjustUIRoot;
	public float normalUIRootSize;
	private float foo;
	private bool tempBoolean;
	private Vector3 tempVector3;

	[NonSerialized]
	public static Unit hero;

	public MainCamera() {
		lerpSpeed = 3;
		lerpSpeedForRts = 10;
		maxMoveSpeed = 3;
		maxMoveSpeedForRts = 10;
		shakeFactor = 1;
		shakeMax = 0.2f;
	}

	public virtual void Awake() {
		// singleTon must be set before CameraSetup runs, because CameraSetup writes myCameraSize
		// through it.
		singleTon = this;
		CameraSetup();
		fakeFollowPosition = myTF.position.z;
	}

	public virtual void Start() {
		CamBorderSetup();
		normalUIRootSize = adjustUIRoot.manualHeight;
		// Game mode 199 follows a single hero and uses the faster RTS follow speeds.
		if (GlobalOption.gameMode == 199) {
			lerpSpeed = lerpSpeedForRts;
			maxMoveSpeed = maxMoveSpeedForRts;
		}
	}

	public virtual void Update() {
		if (GameManager.singleTon.arrangePhase) {
			var f = GameManager.singleTon.prparePhaseCameraPos.position.z;
			var p = myTF.position;
			p.z = f;
			myTF.position = p;
		} else {
			if (GameManager.battleFinish) {
				myCamera.orthographicSize = myCameraSize;
				adjustUIRoot.manualHeight = (int)normalUIRootSize;
				return;
			}
			// Any drag cancels following. Otherwise the follow point is the hero offset 3 back in
			// mode 199, then the support position, then the best view point when one is found.
			if (followingPlayer)
				if (CameraDragger.singleTon.deltaDraggingDistance != 0)
					followingPlayer = false;
				else if (GlobalOption.gameMode == 199) {
					if (hero)
						followingPoint = hero.myTF.position + new Vector3(0, 0, -3);
					else
						followingPlayer = false;
				} else if (GameManager.singleTon.supportPosition != Vector3.zero)
					followingPoint = GameManager.singleTon.supportPosition + new Vector3(0, 0, -3);
				else {
					tempVector3 = GameManager.singleTon.SearchBestViewPos(false);
					if (tempVector3 != Vector3.zero)
						followingPoint = tempVector3;
				}
			else if (GlobalOption.gameMode == 199)
				if (hero) {
					if (myTF.position.z >= hero.myTF.position.z + 3)
						tempBoolean = true;
					else
						tempBoolean = false;
					if (tempBoolean != lastIsOnUpOfPlayer) {
						lastIsOnUpOfPlayer = tempBoolean;
						followingPlayer = true;
					}
					if (myTF.position.z >= hero.myTF.position.z + 3)
						lastIsOnUpOfPlayer = true;
					else
						lastIsOnUpOfPlayer = false;
				}
			if (GameManager.singleTon.supportPosition != Vector3.zero) {
				// A support position overrides both following and dragging and is approached at
				// five times the lerp speed.
				var f = Mathf.Lerp(myTF.position.z, followingPoint.z + 2.5f, lerpSpeed * Time.deltaTime * 5);
				var p = myTF.position;
				p.z = f;
				myTF.position = p;
			} else if (followingPlayer && !(GameManager.singleTon.afterGo > 0)) {
				// The lerp step is capped at maxMoveSpeed per second. With lerpSpeed 3 and a 0.02
				// s frame, a 10-unit gap gives a step of 0.6, which is cut to 0.06.
				foo = Mathf.Lerp(myTF.position.z, followingPoint.z + 5, lerpSpeed * Time.deltaTime) - myTF.position.z;
				if (foo > 0)
					foo = Mathf.Min(foo, maxMoveSpeed * Time.deltaTime);
				else
					foo = Mathf.Max(foo, -maxMoveSpeed * Time.deltaTime);
				var f = myTF.position.z + foo;
				var p = myTF.position;
				p.z = f;
				myTF.position = p;
			} else {
				// Drag distance in pixels becomes a fraction of screen height times camMoveRate,
				// the full visible height, so dragging one screen height scrolls one view. The
				// sign is inverted.
				var f = myTF.position.z + CameraDragger.singleTon.deltaDraggingDistance / UnityEngine.Screen.height * camMoveRate * -1;
				var p = myTF.position;
				p.z = f;
				myTF.position = p;
			}
			CameraAdjust();
			if (shakeVaule > 0) {
				shakeVaule -= Time.deltaTime;
				if (shakeVaule <= 0) {
					myCamera.orthographicSize = myCameraSize;
					shakeFactor = 1;
				} else {
					// shakeVaule decays by 1 per second and scales a fast sine on the orthographic
					// size. When it reaches zero, the size returns to normal.
					shakeFactor = 1 + shakeVaule * Mathf.Sin(Time.time % 100 * 100);
					myCamera.orthographicSize = myCameraSize * shakeFactor;
				}
			}
		}
	}

	/// <summary>
	/// Requires hero. Clearing the drag distance stops the next Update from cancelling the follow
	/// at once.
	/// </summary>
	public virtual void StartFollowPlayer() {
		heroMoveZ = 0;
		lastHeroZ = hero.myTF.position.z;
		CameraDragger.singleTon.deltaDraggingDistance = 0;
		followingPlayer = true;
	}

	public virtual void ShakeIt(float amount, Vector3 pos) {
		// Shake weakens with distance along z: at a distance equal to myCameraSize the amount is
		// halved. The total is capped at shakeMax.
		foo = Mathf.Abs(pos.z - myTF.position.z) / myCameraSize;
		amount = amount / (foo + 1);
		shakeVaule += amount;
		if (shakeVaule > shakeMax)
			shakeVaule = shakeMax;
	}

	public virtual void ShakeStop() {
		shakeVaule = 0;
	}

	public virtual void CameraSetup() {
		var width = UnityEngine.Screen.width;
		var height = UnityEngine.Screen.height;
		// Screens whose height is 1.5 times their width keep the authored size, while a 1080 by
		// 1920 screen scales it by about 1.19.
		var aspect = height / (float)width / 1.5f;
		myTF.camera.orthographicSize = myTF.camera.orthographicSize * aspect;
		singleTon.myCameraSize = myTF.camera.orthographicSize;
		camMoveRate = myTF.camera.orthographicSize * 2;
	}

	public virtual void CamBorderSetup() {
		camUpBorderY = camUpBorder.position.z;
		camDownBorderY = camDownBorder.position.z;
	}

	public virtual void CameraAdjust() {
		// camMoveRate / 2 equals the orthographic half-height, so the view's bottom and top edges
		// are pushed back inside the borders. The top check runs last and wins when the view is
		// taller than the gap.
		foo = myTF.position.z - camMoveRate / 2 - camDownBorderY;
		float k;
		Vector3 p;
		if (foo < 0) {
			k = myTF.position.z - foo;
			p = myTF.position;
			p.z = k;
			myTF.position = p;
		}
		foo = myTF.position.z + camMoveRate / 2 - camUpBorderY;
		if (foo > 0) {
			k = myTF.position.z - foo;
			p = myTF.position;
			p.z = k;
			myTF.position = p;
		}
	}
}
