using UnityEngine;

/// <summary>
/// Class, containing information about appearance of element in specific state(such as Normal, 
/// GotFocus, Pressed, etc.)
/// </summary>
[System.Serializable]
public class StateAppearance
{
    public Sprite sprite;
    public Color color;
    public float rotation;
    public Vector2 scale;
    public AudioClip sound;
    public AnimationType animationType;
    public float animationStartDelay;
    public float animationSpeedModifier;
    
    private EGUI_Animation animation;

    public StateAppearance(StateAppearance reference)
    {
        color = Color.white;
        
        sprite = reference.sprite;
        color = reference.color;
        rotation = reference.rotation;
        scale = reference.scale;
        if (!sound)
            sound = reference.sound;
    }
    public StateAppearance()
    {
        color = Color.white;
    }

    /// <summary>
    /// Finds animation in animator and initializes it with object transform.
    /// </summary>
    /// <param name='animator'>
    /// Animator in which animations are contained.
    /// </param>
    /// <param name='objectTransform'>
    /// Transform of the object to animate.
    /// </param>
    /// <param name='spriteRenderer'>
    /// Sprite renderer of the object to animate(can be null).
    /// </param>
    public virtual void InitAnimation(EGUI_Manager animator, Transform objectTransform, SpriteRenderer spriteRenderer)
    {
        if ((animationType != AnimationType.None)&&(animationType != AnimationType.Default))
        {
            EGUI_Animation animationEGUI = animator.GetAnimationByType(animationType);
            if (animationEGUI != null)
            {
                animation = new EGUI_Animation(animationEGUI);
                animation.Init(objectTransform, spriteRenderer, animationSpeedModifier);
            }
            else
            {
                Debug.LogWarning("Animation "+animationType+ " missed in the animator attached to object: "+animator.gameObject.name);
            }
        }
    }

    /// <summary>
    /// Gets the duration of the current animation.
    /// </summary>
    /// <returns>
    /// Time in seconds.
    /// </returns>
    public virtual float GetAnimationDuration()
    {
        return animation == null ? 0f : animation.GetDuration() + animationStartDelay;
    }

    /// <summary>
    /// Gets the duration of the current animation till last frame.
    /// </summary>
    /// <returns>
    /// The animation duration till last frame.
    /// </returns>
    public virtual float GetAnimationDurationTillLastFrame()
    {
        return animation == null ? 0f : animation.GetDurationWithoutLastFrame() + animationStartDelay;
    }
    
    /// <summary>
    /// Gets the animation of this StateAppearance. Returns null if animation type is None or animation is not
    /// found in manager.
    /// </summary>
    public virtual EGUI_Animation GetAnimation()
    {
        if ((animation!=null)&&(animationType!=AnimationType.None))
        {
            animation.Prepare(animationStartDelay);
            return animation;
        }
        return null;
    }

    /// <summary>
    /// Copies animation type and accesses animation from reference.
    /// </summary>
    /// <param name="reference">
    /// Reference StateAppearance object.
    /// </param>
    public virtual void SetAnimation(StateAppearance reference)
    {
        if (reference.animationType != AnimationType.Default)
        {
            animationType = reference.animationType;
            if (reference.animationStartDelay>0)
                if (animationStartDelay>0)
                    animationStartDelay = reference.animationStartDelay*animationStartDelay;
                else
                    animationStartDelay = reference.animationStartDelay;
            if (reference.animationSpeedModifier>0)
                if (animationSpeedModifier>0)
                    animationSpeedModifier = reference.animationSpeedModifier*animationSpeedModifier;
                else
                    animationSpeedModifier = reference.animationSpeedModifier;
        }
    }
}
