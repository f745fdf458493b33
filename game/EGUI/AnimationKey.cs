/*
 * One animation keyframe: a time with color, position, rotation and scale. New keys start white at
 * unit scale, or copy every field of another key.
 */
using UnityEngine;

[System.Serializable]
public class AnimationKey {
	public float animationTime;
	public Color color;
	public Vector2 position;
	public float rotation;
	public Vector2 scale;

	public AnimationKey(){
		color = Color.white;
		scale = new Vector2(1, 1);
	}

	public AnimationKey(AnimationKey reference){
		animationTime = reference.animationTime;
		color = reference.color;
		position = reference.position;
		rotation = reference.rotation;
		scale = reference.scale;
	}
}
