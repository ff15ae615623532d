/*
 * Runs a separate 3D front layer over the UI: the constructor loads a root prefab holding a
 * camera, an object root and a glass overlay, and callers register named objects under that root,
 * then show or hide them by name. Each Update keeps the root active only while a shown name is
 * tracked, turns short taps into HitCollider calls on a Transformer, and fades the glass overlay.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIFrontManager : Singleton<UIFrontManager> {

	int guiLayer;
	Transform mainCam3DObjectRoot;
	Camera camMain;
	Transform objectRoot;
	/// <summary>
	/// Registered objects by name; AddObject refuses a name already present.
	/// </summary>
	Dictionary<string, GameObject> gameObjects;
	/// <summary>
	/// Names shown since the last HideAll; ShowOne appends without checking, so a name can appear
	/// twice, which is why RemoveObject uses RemoveAll.
	/// </summary>
	List<string> currentActiveObjectKeys;
	RaycastHit hit;
	float lastTouchTimestamp;

	bool touchEnabled;

	GameObject glassEffect;
	Material mMat;
	Color glassColor;
	float glassEffectDuration;
	float glassEffectStartTimestamp;

	/// <summary>
	/// The layer that front objects are moved to; UIFrontManager taps only hit this layer.
	/// </summary>
	const int GUI_LAYER = 5;

	/// <summary>
	/// Builds the root from the UIFrontRoot prefab under the UI root: its camera, the object root
	/// and the glass effect with its material. Touch starts enabled.
	/// </summary>
	public UIFrontManager() {
		guiLayer = GUI_LAYER;
		gameObjects = new Dictionary<string, GameObject> ();
		currentActiveObjectKeys = new List<string> ();
		touchEnabled = true;
		glassColor = Color.white;
		glassEffectDuration = 1f;
		// The fields for the root, camera, object root and glass are set only inside this
		// callback, so methods using them need it to have run first.
		XPrefabLoader.LoadPrefab ("UIFrontRoot", (obj) => {
			GlobalFunction.AttachToUIRoot (obj.transform);
			mainCam3DObjectRoot = obj.transform;
			camMain = obj.GetComponentInChildren<Camera> ();
			objectRoot = mainCam3DObjectRoot.FindChild ("ObjectRoot");
			glassEffect = mainCam3DObjectRoot.FindChild ("GlassEffect").gameObject;
			mMat = glassEffect.GetComponent<Renderer> ().material;
		}, null);
	}

	public void Update() {
		// HideAll clears the tracked names, so the whole front root goes inactive on the next
		// Update.
		if (currentActiveObjectKeys.Count > 0) {
			if (!mainCam3DObjectRoot.gameObject.activeSelf) {
				mainCam3DObjectRoot.gameObject.SetActive (true);
			}
		} else if (mainCam3DObjectRoot.gameObject.activeSelf) {
			mainCam3DObjectRoot.gameObject.SetActive (false);
		}

		if (touchEnabled) {
			if (Input.GetMouseButtonDown (0)) {
				lastTouchTimestamp = Time.time;
			}
			if (Input.GetMouseButtonUp (0)) {
				//ignore long presses
				if (Time.time - lastTouchTimestamp > 0.2f) {
					return;
				}
				if (Physics.Raycast (camMain.ScreenPointToRay (Input.mousePosition), out hit, 100f)) {
					//obtain current object
					GameObject currentSelectedObject = this.hit.collider.gameObject;
					// Only a GUI-layer collider with a grandparent counts; the Transformer is
					// looked up on that grandparent and receives the collider's tag.
					if (currentSelectedObject.layer == guiLayer && currentSelectedObject.transform.parent != null && currentSelectedObject.transform.parent.parent != null) {
						Transformer transformer = currentSelectedObject.transform.parent.parent.GetComponent<Transformer> ();
						if (transformer != null) {
							transformer.HitCollider (currentSelectedObject.tag);
						}
					}
				}
			}
		}
		GlassCtrl ();
	}

	public void AddObject(string name, GameObject obj) {
		AddObject (name, obj, Vector3.zero);
	}

	public void AddObject(string name, GameObject obj, Vector3 positon) {

		if (gameObjects.ContainsKey (name)) {
			Debug.LogError ("there is already one object with the same name : " + name);
			return;
		}
		// positon is local to objectRoot, so RotateObjectRoot turns all registered objects
		// together.
		obj.transform.SetParent (objectRoot);
		obj.transform.localPosition = positon;
		obj.transform.localRotation = Quaternion.identity;

		//convert layer
		GlobalFunction.SetGameObjectLayer (obj, guiLayer);
		gameObjects.Add (name, obj);
	}
	
	public void RemoveObject(string name) {
		GameObject obj = null;
		if (gameObjects.TryGetValue (name, out obj)) {
			// Unity destroys the object at frame end, but the name is free for AddObject
			// immediately.
			GameObject.Destroy (obj);
			gameObjects.Remove (name);
		} else {
			Debug.LogError ("couldn't obtain object with name : " + name);
			return;
		}
		if(currentActiveObjectKeys.Contains(name)) {
			currentActiveObjectKeys.RemoveAll(key => key == name);
		}
	}

	public void ShowOneOnly(string name) {
		HideAll ();
		ShowOne (name);
	}

	public void ShowOne(string name){

		GameObject obj = null;
		if (gameObjects.TryGetValue (name, out obj)) {
			obj.SetActive (true);

		} else {
			Debug.LogError ("couldn't obtain object with name : " + name);
			return;
		}

		currentActiveObjectKeys.Add (name);
	}

	public void HideAll() {
		for (int i=0; i<currentActiveObjectKeys.Count; i++) {
			GameObject obj = null;
			if (gameObjects.TryGetValue (currentActiveObjectKeys[i], out obj)) {
				// resetGUITransform skips inactive objects, so only visible ones get their
				// Transformer reset.
				resetGUITransform (obj);
			}
		}
		currentActiveObjectKeys.Clear ();

		if (glassEffect.activeSelf) {
			glassEffect.SetActive (false);
		}
	}

	//play selected animation
	public void PlayAnimation(string name,string anim){
		GameObject obj = null;
		if (gameObjects.TryGetValue (name, out obj)) {
			Animation an = obj.GetComponent<Animation> ();
			if (an!=null)
				an.Play(anim);
			return;
		} else {
			Debug.LogError ("couldn't obtain object with name : " + name);
		}
	}

	public void RotateObjectRoot(float angle) {
		// Turns about the root's own up axis by angle degrees, adding to earlier rotations.
		objectRoot.Rotate (Vector3.up * angle);

	}

	//set touch enable status
	public void SetTouchEnabled(bool enabled) {
		this.touchEnabled = enabled;
	}

	void resetGUITransform(GameObject gObj) {
		if (!gObj.activeSelf)
			return;

		Transformer objTran = gObj.GetComponent<Transformer>();
		if(objTran!=null) {
			objTran.Reset();
		}
		gObj.SetActive (false);
	}

	//this is the glass break effect!!
	public void ShowGlassBreakEffect() {
		// A new call during a fade restarts it from glassColor's full alpha.
		this.mMat.SetColor ("_Color", glassColor);
		this.glassEffect.SetActive (true);
		this.glassEffectStartTimestamp = Time.time;
	}

	void GlassCtrl()
	{
		if (!this.glassEffect.activeSelf)
			return;

		float t = Time.time - this.glassEffectStartTimestamp;
		// With a duration of 1: at t = 0.25 alpha is 0.75, and once t passes 1 the overlay is
		// switched off.
		if (t > glassEffectDuration) {
			glassEffect.SetActive (false);
		} else {
			float per = t / glassEffectDuration;
			Color t_color = glassColor;
			t_color.a = 1 - per;
			this.mMat.SetColor ("_Color", t_color);
		}
	}

}
