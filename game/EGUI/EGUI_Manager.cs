/*
 * A scene component that owns the GUI camera, the shared audio source and the skin and animation
 * tables that elements read. OnEnable, which also runs in the editor, makes sure a camera and an
 * audio source exist and configures them. If an animations preset is assigned, it rebuilds the
 * animation array from that preset. Lookups by type return the first match; lookups by index log a
 * warning and return null when out of range.
 */
using UnityEngine;

[AddComponentMenu("EGUI/_Manager_")]
[ExecuteInEditMode]
[System.Serializable]
public class EGUI_Manager : MonoBehaviour {

	public Camera guiCamera;
	public AudioSource audioSource;
	public bool makePixelPerfect = false;
	public TextAsset guiSkin;
	public TextAsset animationsPreset;
	public EGUI_Animation[] animations;
	public EGUI_ElementSkin[] elementSkins;
	public bool saveAnimations = false;
	public bool saveGuiSkin = false;

	/// <summary>
	/// A missing camera or audio source is taken from this object, or added to it when absent.
	/// </summary>
	public virtual void OnEnable(){
		if(guiCamera == null)
			if(camera != null)
				guiCamera = camera;
			else{
				gameObject.AddComponent("Camera");
				guiCamera = camera;
			}
		
		guiCamera.orthographic = true;

		// A camera other than the main one clears only depth, so the GUI draws over the scene
		// beneath it.
		if(guiCamera != Camera.main)
			guiCamera.clearFlags = CameraClearFlags.Depth;
		else
			guiCamera.clearFlags = CameraClearFlags.SolidColor;
		// Renders only this object's layer, the layer that elements copy in Prepare.
		guiCamera.cullingMask = (1 << gameObject.layer); 
		
		// Half the screen height in units at 100 pixels per unit. For example, a 768-pixel height
		// gives size 3.84, so 7.68 units span 768 pixels.
		if(makePixelPerfect)
			guiCamera.orthographicSize = (Screen.height / 100.0f) / 2f;

		if(audioSource == null)
			if(audio != null)
				audioSource = audio;
			else {
				gameObject.AddComponent("AudioSource");
				audioSource = audio;
			}
		// Elements set a clip and call Play themselves, so nothing plays on awake.
		audioSource.playOnAwake = false;

		// An animations preset (XML text) gives the manager its animations
		if(animationsPreset){
			// The preset replaces the whole animations array, including any entries set in the
			// inspector.
			AnimationContainerXML preset = AnimationContainerXML.LoadFromText(animationsPreset.text);
			animations = new EGUI_Animation[preset.Animations.Count];
			for(int i = 0; i < animations.Length; i++)
				animations[i] = preset.AnimationXML_to_EGUIAnimation(preset.Animations[i]);
		}
	}

	public virtual void LateUpdate(){
	}

	/// <summary>
	/// The first skin with a matching type wins. Returns null when none matches, and Prepare then
	/// keeps the element's own skin.
	/// </summary>
	public virtual EGUI_ElementSkin GetElementSkinByType(ElementType elementType){
		foreach(EGUI_ElementSkin eleSki in elementSkins){
			if(eleSki.type == elementType){
				return eleSki;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Replaces only the first skin with that type, and does nothing when none matches.
	/// </summary>
	public virtual void SetElementSkinByType(ElementType elementType, EGUI_ElementSkin eguiSkin){
		for(int i = 0; i < elementSkins.Length; i++)
			if(elementSkins[i].type == elementType){
				elementSkins[i] = eguiSkin;
				break;
			}
	}

	public virtual EGUI_ElementSkin GetElementSkinByID(int id){
		if(elementSkins.Length > id)
			return elementSkins[id];
		else{
			Debug.LogWarning("You are tried to get access to EGUI_ElementSkin with wrong ID. Please check skins list in " + gameObject.name);
			return null;
		}
	}

	public virtual void SetElementSkinByID(int id, EGUI_ElementSkin eguiSkin){
		if(elementSkins.Length > id)
			elementSkins[id] = eguiSkin;
		else
			Debug.LogWarning("You are tried to get access to EGUI_ElementSkin with wrong ID. Please check skins list in " + gameObject.name);
	}

	public virtual EGUI_Animation GetAnimationByType(AnimationType animationType){
		foreach(EGUI_Animation anim in animations){
			if(anim.type == animationType){
				return anim;
			}
		}

		return null;
	}

	/// <summary>
	/// Replaces only the first animation with that type, and does nothing when none matches.
	/// </summary>
	public virtual void SetAnimationByType(AnimationType animationType, EGUI_Animation animation){
		for(int i = 0; i < animations.Length; i++)
			if(animations[i].type == animationType){
				animations[i] = animation;
				break;
			}
	}



	public virtual EGUI_Animation GetAnimationByID(int id){
		if(animations.Length > id)
			return animations[id];
		else{
			Debug.LogWarning("You are tried to get acces to Animation with wrong ID. Please check EGUI_Animator animations in " + gameObject.name);
			return null;
		}
	}

	public virtual void SetAnimationByID(int id, EGUI_Animation animation){
		if(animations.Length > id)
			animations[id] = animation;
		else
			Debug.LogWarning("You are tried to get acces to Animation with wrong ID. Please check EGUI_Animator animations in " + gameObject.name);
	}

}
