using UnityEngine;

/// <summary>
/// Enum, specifies supported animation types.
/// </summary>
public enum AnimationType {None, Default, Awake, Hide, Show, Press, HoldDown, Release, HoverIn, HoverOut, StateIdle, StateHoverIn, StateHoverOut, StateLocked, StateUnlocked, Updating, UpdatingStandart}

/// <summary>
/// Lets you set individual animation in the component.
/// </summary>
[System.Serializable]
public class EGUI_Animation {
    /// <summary>
    /// Type of animation(such as Show, Press, HoverIn, HoverOut, etc.)
    /// </summary>
    public AnimationType type;
    /// <summary>
    /// If animation is looped, all its keys are played over and over again until recalled another animation.
    /// </summary>
    public bool looped;
    public bool animatePosition;
    public bool animateRotation;
    public bool animateScale;
    public bool animateColor;

    /// <summary>
    /// List of animation keys.
    /// </summary>
    public AnimationKey[] animationKeys;

    /// <summary>
    /// Stores index of current animation key.
    /// </summary>
    private int currentKey;
    
    /// <summary>
    /// Stores index of next animation key.
    /// </summary>
    private int nextKey;
    
    /// <summary>
    /// If true, animation is finished or not active.
    /// </summary>
    private bool finished;
    
    /// <summary>
    /// Local copy of the transform to animate.
    /// </summary>
    private Transform transform;
    
    /// <summary>
    /// Sprite renderer component attached to the game element to animate.
    /// </summary>
    private SpriteRenderer spriteRenderer;

    /// <summary>
    /// Animation activation time or time, when the animation starts to play.
    /// </summary>
    private float startTime;
    
    /// <summary>
    /// Initial position of the game element to animate.
    /// </summary>
    private Vector3 initialPosition;
    
    /// <summary>
    /// Initial z rotation of the game element to animate.
    /// </summary>
    private float initialRotation;
    
    /// <summary>
    /// Initial scale of the game element to animate.
    /// </summary>
    private Vector3 initialScale;
    
    /// <summary>
    /// Size of the parent element(if there is not parent, size of screen is used).
    /// </summary>
    private Vector2 parentSize;
    
    /// <summary>
    /// Gui camera reference.
    /// </summary>
    private Camera guiCamera;

    public EGUI_Animation(EGUI_Animation reference)
    {
        animatePosition = true;
        animateRotation = true;
        animateScale = true;
        animateColor = true;

        finished = true;
        
        animatePosition = reference.animatePosition;
        animateRotation = reference.animateRotation;
        animateScale = reference.animateScale;
        animateColor = reference.animateColor;
        type = reference.type;
        looped = reference.looped;
        
        animationKeys = new AnimationKey[reference.animationKeys.Length];
        for(int i = 0; i < animationKeys.Length; i++)
            animationKeys[i] = new AnimationKey(reference.animationKeys[i]);
    }
    public EGUI_Animation()
    {
        animatePosition = true;
        animateRotation = true;
        animateScale = true;
        animateColor = true;
        
        finished = true;
    }
    
    /// <summary>
    /// Inits the animation and sets initialization variables. Do not use this method once again in game, or you 
    /// will break the animation.
    /// </summary>
    /// <param name='objectTransform'>
    /// Transform of the object with animation attached.
    /// </param>
    /// <param name='sprite'>
    /// Sprite renderer of the object with animation attached, can be null.
    /// </param>
    /// <param name='speedModifier'>
    /// Multiplies all animation keys times with it, giving time animation wiring speed modification.
    /// </param>
    public virtual void Init(Transform objectTransform, SpriteRenderer sprite, float speedModifier)
    {
        finished = false;
        foreach(AnimationKey key in animationKeys)
        {
            if (key.color == new Color(0,0,0,0))
                key.color = Color.white;
            if (key.scale == Vector2.zero)
                key.scale = new Vector2(1,1);
            if (key.animationTime <= 0)
                key.animationTime = 0.1f;

            if (speedModifier > 0)
                key.animationTime *= speedModifier;
        }

        spriteRenderer = sprite;
        transform = objectTransform;

        guiCamera = ((EGUI_Manager)GameObject.FindObjectOfType(typeof(EGUI_Manager))).guiCamera;
    }

    /// <summary>
    /// Prepare first animation key
    /// </summary>
    /// <param name="animationDelay">
    /// Delay of the animation in seconds.
    /// </param>
    public virtual void Prepare(float animationDelay)
    {
        if (animationKeys.Length <= 0)
        {
            return;
        }

        finished = false;
        if (animatePosition)
        {
            initialPosition = transform.localPosition;
            animationKeys[animationKeys.Length-1].position = Vector3.zero;
            
            if (transform.parent == null || !transform.parent.renderer)
                parentSize = guiCamera.ViewportToWorldPoint(new Vector3(1.5f,1.5f, guiCamera.nearClipPlane));
            else
                parentSize = new Vector2(transform.parent.renderer.bounds.size.x/transform.parent.lossyScale.x, transform.parent.renderer.bounds.size.y/transform.parent.lossyScale.y);
                    
            transform.localPosition = new Vector3(transform.localPosition.x+animationKeys[0].position.x*parentSize.x,
                                                transform.localPosition.y+animationKeys[0].position.y*parentSize.y,
                                                  transform.localPosition.z);
        }
        if (animateRotation)
        {
            initialRotation = transform.localEulerAngles.z;
            animationKeys[animationKeys.Length-1].rotation = 0;
            
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, initialRotation + animationKeys[0].rotation);
        }
        if (animateScale)
        {
            initialScale = transform.localScale;
            animationKeys[animationKeys.Length-1].scale.x = transform.localScale.x/initialScale.x;
            animationKeys[animationKeys.Length-1].scale.y = transform.localScale.y/initialScale.y;
            
            transform.localScale = new Vector3(transform.localScale.x*animationKeys[0].scale.x,
                                                transform.localScale.y*animationKeys[0].scale.y,
                                               initialScale.z);
        }
        if (animateColor)        
        {
            if (spriteRenderer)
            {
                animationKeys[animationKeys.Length-1].color = spriteRenderer.color;
                spriteRenderer.color = animationKeys[0].color;
            }        
        }
        currentKey = 0;
        nextKey = (currentKey+1) % animationKeys.Length;
        startTime = Time.time+animationDelay;
    }

    /// <summary>
    /// Begins playing animation.
    /// </summary>
    public virtual void Play()
    {
        if (currentKey < animationKeys.Length-1 || looped)
        {
            if (Time.time>= startTime + animationKeys[currentKey].animationTime)
            {
                currentKey++;
                if (currentKey < animationKeys.Length-1)
                {
                    // each key's time runs from the moment it is reached
                    nextKey = currentKey + 1;
                    startTime = Time.time;
                }
                else if (looped)
                {
                    if (nextKey != 0)
                        nextKey = 0;
                    else
                    {
                        currentKey = 0;
                        nextKey = (currentKey+1) % animationKeys.Length;
                    }
                    startTime = Time.time;
                }
                else
                {
                    if (animatePosition)
                        transform.localPosition = initialPosition;
                    if (animateRotation)
                        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, initialRotation);
                    if (animateScale)
                        transform.localScale = initialScale;
                    if ((spriteRenderer) && (animateColor))
                        spriteRenderer.color = animationKeys[animationKeys.Length-1].color;
                    finished = true;
                }
            }
            else
            {
                if ((animatePosition)&&(animationKeys[currentKey].position!=animationKeys[nextKey].position))
                {
                    Vector2 currentPosition = Vector2.Lerp(animationKeys[currentKey].position, animationKeys[nextKey].position, (Time.time-startTime)/animationKeys[currentKey].animationTime);
                    transform.localPosition = new Vector3(initialPosition.x + currentPosition.x*parentSize.x,
                                                         initialPosition.y + currentPosition.y*parentSize.y,
                                                         initialPosition.z);
                }
                if ((animateRotation) && (animationKeys[currentKey].rotation != animationKeys[nextKey].rotation))
                {
                    float rotation = Mathf.LerpAngle(initialRotation + animationKeys[currentKey].rotation,
                                                  initialRotation + animationKeys[nextKey].rotation,
                                                  (Time.time-startTime)/animationKeys[currentKey].animationTime);
                    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,
                                                             transform.localEulerAngles.y,
                                                             rotation);
                }
                if (animateScale)
                if ((animationKeys[currentKey].scale.x != animationKeys[nextKey].scale.x) ||
                    (animationKeys[currentKey].scale.y != animationKeys[nextKey].scale.y))
                {
                    float newScale = Mathf.Lerp(animationKeys[currentKey].scale.x*initialScale.x,
                                               animationKeys[nextKey].scale.x*initialScale.x,
                                               (Time.time-startTime)/animationKeys[currentKey].animationTime);
                    transform.localScale = new Vector3(newScale,
                                                       transform.localScale.y, initialScale.z);
                    newScale = Mathf.Lerp(animationKeys[currentKey].scale.y*initialScale.y,
                                          animationKeys[nextKey].scale.y*initialScale.y,
                                          (Time.time-startTime)/animationKeys[currentKey].animationTime);
                    transform.localScale = new Vector3(transform.localScale.x,
                                                       newScale,
                                                       initialScale.z);
                }
                if ((animateColor) && (spriteRenderer))                
                {
                    if (animationKeys[currentKey].color != animationKeys[nextKey].color)
                        spriteRenderer.color = Color.Lerp(animationKeys[currentKey].color,
                                                      animationKeys[nextKey].color,
                                                      (Time.time-startTime)/animationKeys[currentKey].animationTime);
                }
            }
        }
    }

    /// <summary>
    /// Gets the duration of the animation in seconds.
    /// </summary>
    /// <returns>
    /// Duration in seconds.
    /// </returns>
    public virtual float GetDuration()
    {
        float duration = 0;
        for (int i=0;i<animationKeys.Length-1;i++)           
            duration+=animationKeys[i].animationTime;
        return duration;
    }

    /// <summary>
    /// Gets the duration of the animation in seconds without last frame.
    /// </summary>
    /// <returns>
    /// Duration in seconds.
    /// </returns>
    public virtual float GetDurationWithoutLastFrame()
    {
        float duration = 0;
        for (int i=0;i<animationKeys.Length-2;i++)           
            duration+=animationKeys[i].animationTime;
        return duration;
    }
    
    /// <summary>
    /// Gets the remaining time of the animation in seconds.
    /// </summary>
    /// <returns>
    /// The remaining time in seconds.
    /// </returns>
    public virtual float GetRemainingTime()
    {
        float duration = 0;
        for (int i=currentKey;i<animationKeys.Length-1;i++)
            duration+=animationKeys[i].animationTime;
        return duration - (Time.time - startTime);
    }

    /// <summary>
    /// Tells if animation playing is finished.
    /// </summary>
    /// <returns>
    /// True if finished, false if not.
    /// </returns>
    public virtual bool IsFinished()
    {
        return finished;
    }
}
