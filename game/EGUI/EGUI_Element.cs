/*
 * A sprite-based GUI element that places itself inside its parent's bounds or the camera viewport,
 * switches visual states from its skin on mouse events, and can be dragged. Prepare must run
 * first: it finds the manager, merges in the shared skin for the element's type, computes the
 * collider offset and parent bounds, and shows the awake state. OnEnable calls Prepare the first
 * time, and Update does nothing until it has. ApplyAppearance is the one route for state changes:
 * it applies a state at once, or queues it until the running animation ends. The empty virtual
 * methods are hooks left for derived elements.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Enums, specify where an element aligns within its parent's sprite or the screen.
/// </summary>
public enum HorizontalAlignment {None, Left, Center, Right}
public enum VerticalAlignment {None, Top, Middle, Bottom}

[AddComponentMenu("EGUI/_BasicElement_")]
[RequireComponent (typeof (SpriteRenderer))]
[RequireComponent(typeof(BoxCollider2D))]
[System.Serializable]
public class EGUI_Element : MonoBehaviour
{
	public bool keepAspect = false;
	// default values for aligmnent
	public bool alignOnStart = true;
	public HorizontalAlignment horizontalAlignment;
	public VerticalAlignment verticalAlignment;
	/// <summary>
	/// Fractions of the parent's or the viewport's size. A value of -1 on an axis means that axis
	/// is not aligned. GetAlignment rewrites it on each Align.
	/// </summary>
	public Vector2 alignment = new Vector2();
	// etc variables
	public bool alignedDrag = false;
	public bool draggable = false;
	/// <summary>
	/// Lets a drag leave parentBounds. Without it, a move is dropped whenever the new local point
	/// falls outside.
	/// </summary>
	public bool dragOutside = false;
	public bool locked = false;
	// skins things
	public EGUI_ElementSkin elementSkin;
	public bool customAnimations = false;
	private EGUI_Manager ManagerEGUI = null;
	private SpriteRenderer spriteRenderer = null;
	/// <summary>
	/// Screen position recorded on press. OnMouseDrag ignores frames where the cursor is still
	/// exactly here.
	/// </summary>
	private Vector2 oldCursorPosition = new Vector2();
	/// <summary>
	/// World-space shift from the object's pivot to its collider centre, subtracted while dragging
	/// so the element follows the cursor relative to that centre.
	/// </summary>
	private Vector2 colliderOffset = new Vector2();
	/// <summary>
	/// Parent area in the parent's local units, centred on its origin. It is the screen rectangle
	/// in pixels when the parent has no renderer.
	/// </summary>
	private Rect parentBounds = new Rect();
	private EGUI_Animation currentAnimation = null;
	/// <summary>
	/// Set when a state arrives during a non-looping animation. SetDelayedAppearance applies it
	/// once the animation's remaining time has passed.
	/// </summary>
	private StateAppearance delayedAppearance;
	// the appearance last asked for, shown or waiting for the current animation to end
	private StateAppearance currentAppearance;
	[HideInInspector]
	public GameObject senderObject = null;
	private bool dragged = false;
	/// <summary>
	/// Local position that ResetPosition restores. It is set by Prepare, by the first OnEnable
	/// alignment and by every drag step.
	/// </summary>
	private Vector3 initialPosition = new Vector3();
	public bool delayedState = false;
	private bool focused = false;
	/// <summary>
	/// The element's own skin, kept after the shared skin for its type replaces elementSkin in
	/// Prepare.
	/// </summary>
	private EGUI_ElementSkin oldElementSkin = null;

	/// <summary>
	/// Passing null makes the element search the scene for an EGUI_Manager, which is how OnEnable
	/// calls it. The element then reads skins, the camera and the audio source from the manager.
	/// </summary>
	public virtual void Prepare(EGUI_Manager manager)
	{
		// If manager is empty
		if(manager != null)
			ManagerEGUI = manager;
		else
			ManagerEGUI = (EGUI_Manager)GameObject.FindObjectOfType(typeof(EGUI_Manager));

		if(ManagerEGUI == null)
			Debug.LogError("ManagerEGUI isn't assigned in " + gameObject.name + ". Please fix!");
		 
		// On this first call parentBounds is still the empty rect from its initialiser. With a
		// parent renderer, an aligned axis therefore lands at the parent's origin (0 + a·0) until
		// OnEnable aligns again.
		if(alignOnStart){
			if(horizontalAlignment != HorizontalAlignment.None || verticalAlignment != VerticalAlignment.None){
				Align();
			}
		}
		
		spriteRenderer = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
		initialPosition = transform.localPosition;
		// For any type but Custom, a copy of the manager's skin for that type replaces the
		// element's skin. With customAnimations, the shared animations are set first and the
		// element's own second.
		EGUI_ElementSkin tempNormalSkin = ManagerEGUI.GetElementSkinByType(elementSkin.type);
		if(elementSkin.type != ElementType.Custom && tempNormalSkin != null){
			oldElementSkin = elementSkin;
			elementSkin = new EGUI_ElementSkin(tempNormalSkin);
			if(customAnimations){
				elementSkin.SetAnimations(tempNormalSkin);
				elementSkin.SetAnimations(oldElementSkin);
			}else{
				elementSkin.SetAnimations(tempNormalSkin);
			}
		}
		
		elementSkin.Prepare(ManagerEGUI, transform, spriteRenderer);
		
		// Calculate offset for collider to create illusion pivot point of GO is center
		if(spriteRenderer.sprite){
			// The expression reduces to the collider centre divided by world scale. For example,
			// centre x 0.5 at scale 2 gives an offset of 0.25.
			colliderOffset.x = spriteRenderer.bounds.size.x / (spriteRenderer.bounds.size.x / (collider2D as BoxCollider2D).center.x * transform.lossyScale.x);
			colliderOffset.y = spriteRenderer.bounds.size.y / (spriteRenderer.bounds.size.y / (collider2D as BoxCollider2D).center.y * transform.lossyScale.y);
		}
		
		if(transform.parent == null)
			Debug.LogError("Please ensure that object " + gameObject.name + " is a child/sub-child of EGUI_Manager!");
		else {
			// World extents divided by the parent's lossy scale give local units. For example, a
			// parent 4 units wide at scale 2 gives a rect with x -1 and width 2.
			if(transform.parent.renderer)
				parentBounds = new Rect(-transform.parent.renderer.bounds.extents.x / transform.parent.lossyScale.x,
		                        -transform.parent.renderer.bounds.extents.y / transform.parent.lossyScale.y,
		                        transform.parent.renderer.bounds.size.x / transform.parent.lossyScale.x,
		                        transform.parent.renderer.bounds.size.y / transform.parent.lossyScale.y);
			else
				parentBounds = new Rect(0, 0, Screen.width, Screen.height);
		}
		// The element and its direct children join the manager's layer, the only layer the
		// manager's camera culls in.
		gameObject.layer = ManagerEGUI.gameObject.layer;
		for(int i = 0; i < transform.childCount; i++){
			transform.GetChild(i).gameObject.layer = gameObject.layer;
		}
				
		ApplyAppearance(elementSkin.awakeState);
	}

	/// <summary>
	/// Each axis with a non-negative alignment is moved. An axis at -1 keeps its current local
	/// coordinate.
	/// </summary>
	public virtual void Align()
	{	
		alignment = GetAlignment();
		
		Vector3 pos = new Vector3();
		if(transform.parent != null && transform.parent.renderer){
			// Example: with a parent rect xMin -1 and width 2, Center (0.5) gives x = 0 and Right
			// (1) gives x = 1.
			pos.x = parentBounds.xMin + alignment.x * parentBounds.width;
			pos.y = parentBounds.yMin + alignment.y * parentBounds.height;
		}else{
			// Without a parent renderer, the viewport fraction becomes a world point on the near
			// plane. Subtracting the camera position makes it relative to the camera.
			pos = ManagerEGUI.guiCamera.ViewportToWorldPoint(new Vector3(alignment.x, alignment.y, ManagerEGUI.guiCamera.nearClipPlane));
			pos.x -= ManagerEGUI.guiCamera.transform.position.x;
			pos.y -= ManagerEGUI.guiCamera.transform.position.y;
		}
		
		if(alignment.x >= 0)
			transform.localPosition = new Vector3(pos.x, transform.localPosition.y, transform.localPosition.z);
		if(alignment.y >= 0)
			transform.localPosition = new Vector3(transform.localPosition.x, pos.y, transform.localPosition.z);
	}

	/// <summary>
	/// currentAppearance is recorded even when the change is deferred, so Update's locked check
	/// sees the requested state.
	/// </summary>
	public virtual void ApplyAppearance(StateAppearance newAppearance)
	{
		currentAppearance = newAppearance;
		// A finished or looping animation never blocks a new state. Only a running one-shot
		// animation defers it.
		if(currentAnimation == null || (currentAnimation != null && (currentAnimation.IsFinished() || currentAnimation.looped))){
			if(newAppearance.sprite)
				spriteRenderer.sprite = newAppearance.sprite;
			if(spriteRenderer)
				spriteRenderer.color = newAppearance.color;
			
			// Rotation and scale are offsets from the skin's initial state. For example, initial
			// scale (2,2) with appearance scale (1.1,1.1) gives (2.2,2.2). A zero scale means the
			// initial scale as is.
			if(elementSkin != null){
				transform.localEulerAngles = new Vector3(
					transform.localEulerAngles.x,
					transform.localEulerAngles.y, 
					elementSkin.GetInitialState().rotation + newAppearance.rotation);
				
				if(newAppearance.scale != Vector2.zero){
					transform.localScale = new Vector3(
					elementSkin.GetInitialState().scale.x * newAppearance.scale.x,
					transform.localScale.y, 
					transform.localScale.z);
					transform.localScale = new Vector3(
					transform.localScale.x,
					elementSkin.GetInitialState().scale.y * newAppearance.scale.y, 
					transform.localScale.z);
				}else{
					transform.localScale = new Vector3(
					elementSkin.GetInitialState().scale.x, 
					transform.localScale.y, 
					transform.localScale.z);
					transform.localScale = new Vector3(
					transform.localScale.x, 
					elementSkin.GetInitialState().scale.y, 
					transform.localScale.z);
				}
			}
			
			// Every element plays its state sound through the manager's single audio source, so a
			// new sound cuts off the previous one.
			if(ManagerEGUI.audioSource && newAppearance.sound){
				ManagerEGUI.audioSource.clip = newAppearance.sound;
				ManagerEGUI.audioSource.Play();
			}

			// This animation is then advanced each frame by Update.
			currentAnimation = newAppearance.GetAnimation();
		}else{
			// Each deferral schedules another Invoke, and every one of them applies whatever
			// delayedAppearance holds when it fires.
			delayedAppearance = newAppearance;
			Invoke("SetDelayedAppearance", currentAnimation.GetRemainingTime());
		}
	}

	public virtual void SetDelayedAppearance()
	{
		ApplyAppearance(delayedAppearance);
	}

	public virtual void OnEnable()
	{
		// A null manager means Prepare has not run yet, so this branch is the one-time setup.
		// Later enables only show the awake state again.
		if(ManagerEGUI == null){
			// If manager not initialized, prepare button
			Prepare(null);
			// An element with no sender inherits the sender of a parent EGUI_Element, but only
			// when the parent has a renderer.
			if(!senderObject) // and trying to get parent object
				if(transform.parent != null && transform.parent.gameObject)
				if(transform.parent.renderer){
					EGUI_Element parentElement = (EGUI_Element)transform.parent.gameObject.GetComponent(typeof(EGUI_Element));
					if(parentElement != null)
						senderObject = parentElement.senderObject;
				}
			// Re-initialize alignment now that the parent bounds are known, and the position that
			// ResetPosition returns to
			if(alignOnStart){
				if(horizontalAlignment != HorizontalAlignment.None || verticalAlignment != VerticalAlignment.None){
					Align();
					initialPosition = transform.localPosition;
				}
			}
		}else{
			ApplyAppearance(elementSkin.awakeState);
		}
	}

	public virtual void Update()
	{
		if(ManagerEGUI == null){
			return;
		}
		
		// Animations advance only through this call, once per frame.
		if(currentAnimation != null)
			currentAnimation.Play();
		
		// While locked, the locked state is forced each frame whenever another state has been
		// applied.
		if(locked == true && currentAppearance != elementSkin.lockedState)
			ApplyAppearance(elementSkin.lockedState);

	}

	public virtual void SetActivation(bool active, GameObject sender)
	{
		senderObject = sender;

		if(active){
			Enable();
		}else{
			// The hide coroutine can only start on an active object, so an already inactive
			// element is left as is.
			if(gameObject.activeSelf == true){
				StartCoroutine(Disable());
			}
		}
	}

	/// <summary>
	/// Plays the hide state, then deactivates the object once that state's animation reaches its
	/// last frame.
	/// </summary>
	public virtual IEnumerator Disable()
	{
		ApplyAppearance(elementSkin.hideState);
		yield return new WaitForSeconds(elementSkin.hideState.GetAnimationDurationTillLastFrame());
		gameObject.SetActive(false);
	}

	public virtual void Enable()
	{
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Pressing records the cursor position that separates a click from a drag.
	/// </summary>
	public virtual void OnMouseDown()
	{
		if(!locked){
			ApplyAppearance(elementSkin.pressedState);
			oldCursorPosition = Input.mousePosition;
		}
	}
	
	/// <summary>
	/// Unity calls this only when the release happens over the collider where the press began. The
	/// dragged flag decides between ending a drag and a click.
	/// </summary>
	public virtual void OnMouseUpAsButton()
	{
		if(!locked){
			ApplyAppearance(elementSkin.hoverState);
			
			if(dragged)
				OnDragEnd();
			else
				OnClick();
		}
	}
	
	/// <summary>
	/// Hover and exit states apply even while locked, though Update swaps the locked state back in
	/// on the next frame.
	/// </summary>
	public virtual void OnMouseEnter()
	{
		focused = true;
		ApplyAppearance(elementSkin.hoverState);
	}
	
	public virtual void OnMouseExit()
	{
		focused = false;
		ApplyAppearance(elementSkin.normalState);
	}

	public virtual void OnMouseDrag()
	{
		// Needs an unlocked, draggable element and a cursor that has moved since the press. Only
		// then does the press become a drag.
		if(!locked && Input.mousePosition != (Vector3)oldCursorPosition && draggable){
			dragged = true;
			// The cursor is taken to world space and shifted by colliderOffset so the collider
			// centre follows it.
			Vector3 newPosition = ManagerEGUI.guiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			newPosition = new Vector3(newPosition.x - colliderOffset.x, newPosition.y - colliderOffset.y, transform.position.z);

			if(transform.parent != null && transform.parent.renderer){
				// World position becomes parent-local by dividing by the parent's scale after
				// removing its position. For example, world x 3 with the parent at 1 and scale 2
				// gives local x 1.
				newPosition.x = newPosition.x / transform.parent.lossyScale.x - transform.parent.position.x / transform.parent.lossyScale.x; 
				newPosition.y = newPosition.y / transform.parent.lossyScale.y - transform.parent.position.y / transform.parent.lossyScale.y;
				newPosition.z = transform.localPosition.z;
				// The bounds test uses the new local point, so with dragOutside off the element
				// stops at the parent's edge instead of being clamped.
				if(dragOutside || parentBounds.Contains(newPosition)){
					if(horizontalAlignment == HorizontalAlignment.None || !alignedDrag)
						transform.localPosition = new Vector3(newPosition.x, transform.localPosition.y, transform.localPosition.z);
					if(verticalAlignment == VerticalAlignment.None || !alignedDrag)
						transform.localPosition = new Vector3(transform.localPosition.x, newPosition.y, transform.localPosition.z);
				}
			}else{
				// Without a parent renderer there is no bounds test, and the world position is set
				// directly.
				transform.position = newPosition;
			}
			// The dragged position becomes the new home for ResetPosition.
			initialPosition = transform.localPosition;
		}
	}
	
	public virtual void OnDragEnd()
	{
		dragged = false;
	}

	public virtual bool inDrag()
	{
		return dragged;
	}

	public virtual bool isFocused()
	{
		return focused;
	}

	public virtual void OnClick()
	{
		// Doing something if button was pressed
	}

	// Overridden by the elements that have such parts (EGUI_Label, EGUI_PopupList, EGUI_Button)
	public virtual void Start()
	{
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void PerformAction()
	{
	}

	public virtual void InitLabel(string newText, Font newFont, float newFontSize)
	{
	}

	public virtual void SetText(string newText)
	{
	}

	public virtual string GetText()
	{
		return null;
	}

	public virtual void ChooseElement(int id)
	{
	}

	public virtual void SetElementsVisibility(bool visible)
	{
	}

	public virtual void ResetPosition()
	{
		if(transform.localPosition != initialPosition)
			transform.localPosition = initialPosition;
	}

	public virtual void Lock(bool locking)
	{
		locked = locking;
	}

	/// <summary>
	/// Maps the enums to fractions, with None as -1. Top is 1 and Bottom 0 because both viewport y
	/// and the parent rect grow upward. It also writes the alignment field.
	/// </summary>
	public virtual Vector2 GetAlignment()
	{
		switch(horizontalAlignment){
			case(HorizontalAlignment.None):
				alignment.x = -1;
			break;
			case(HorizontalAlignment.Left):
				alignment.x = 0;
			break;
			case(HorizontalAlignment.Center):
				alignment.x = 0.5f;
			break;
			case(HorizontalAlignment.Right):
				alignment.x = 1;
			break;
		}
		switch(verticalAlignment){
			case(VerticalAlignment.None):
				alignment.y = -1;
			break;
			case(VerticalAlignment.Top):
				alignment.y = 1;
			break;
			case(VerticalAlignment.Middle):
				alignment.y = 0.5f;
			break;
			case(VerticalAlignment.Bottom):
				alignment.y = 0;
			break;
		}
		return alignment;
	}

	public virtual SpriteRenderer GetSpriteRenderer()
	{
		return spriteRenderer;
	}

	public virtual EGUI_Manager GetGUIManager()
	{
		return ManagerEGUI;
	}
}
