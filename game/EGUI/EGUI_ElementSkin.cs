using UnityEngine;
using System;

/// <summary>
/// Enum, specifies the kind of element a skin is for; Custom keeps the element's own skin.
/// </summary>
public enum ElementType {Custom, Button, Image, Label, PopupList, PopupList_Element}

/// <summary>
/// Class, containing all necessary information on appearance of any element(sprite, color and etc. for each state)
/// </summary>
[System.Serializable]
public class EGUI_ElementSkin
{
    public ElementType type;
    public StateAppearance awakeState;
    public StateAppearance hideState;
    public StateAppearance normalState;
    public StateAppearance pressedState;
    public StateAppearance hoverState;
    public StateAppearance lockedState;
    private StateAppearance initialState;

    public EGUI_ElementSkin(EGUI_ElementSkin reference)
    {
        type = reference.type;
        awakeState = new StateAppearance(reference.awakeState);
        hideState = new StateAppearance(reference.hideState);
        normalState = new StateAppearance(reference.normalState);
        pressedState = new StateAppearance(reference.pressedState);
        hoverState = new StateAppearance(reference.hoverState);
        lockedState = new StateAppearance(reference.lockedState);
    }
    public EGUI_ElementSkin()
    {
    }

    /// <summary>
    /// Copies animations from reference object to this one.
    /// </summary>
    /// <param name="reference">
    /// Reference EGUI_ElementSkin object.
    /// </param>
    public virtual void SetAnimations(EGUI_ElementSkin reference)
    {
        awakeState.SetAnimation(reference.awakeState);
        hideState.SetAnimation(reference.hideState);
        normalState.SetAnimation(reference.normalState);
        pressedState.SetAnimation(reference.pressedState);
        hoverState.SetAnimation(reference.hoverState);
        lockedState.SetAnimation(reference.lockedState);
    }

    /// <summary>
    /// Prepares all state animations of skin to be played.
    /// </summary>
    /// <param name='animator'>
    /// Element's animation manager which contains animations.
    /// </param>
    /// <param name='objectTransform'>
    /// Transform of the element which the skin is attached to.
    /// </param>
    /// <param name='spriteRenderer'>
    /// Sprite renderer of the element which the skin is attached to.
    /// </param>
    public virtual void Prepare(EGUI_Manager animator, Transform objectTransform, SpriteRenderer spriteRenderer)
    {
        awakeState.InitAnimation(animator, objectTransform, spriteRenderer);
        hideState.InitAnimation(animator, objectTransform, spriteRenderer);
        normalState.InitAnimation(animator, objectTransform, spriteRenderer);
        pressedState.InitAnimation(animator, objectTransform, spriteRenderer);
        hoverState.InitAnimation(animator, objectTransform, spriteRenderer);
        lockedState.InitAnimation(animator, objectTransform, spriteRenderer);

        initialState = new StateAppearance();
        initialState.sprite = spriteRenderer.sprite;
        initialState.color = spriteRenderer.color;
        initialState.rotation = objectTransform.localEulerAngles.z;
        initialState.scale = objectTransform.localScale;
    }

    /// <summary>
    /// Gets the initial state of element, which it was in the start of scene.
    /// </summary>
    /// <returns>
    /// Appearance of the element in the start of scene.
    /// </returns>
    public virtual StateAppearance GetInitialState()
    {
        return initialState;
    }
}
