// Stand-in for the Unity engine (4.x scripting API), not the engine: the assets and components that
// the game's scripts use for what the player sees and hears, and the colliders that a ray finds. No
// picture is drawn and no sound is heard: playing one writes a line to standard output. Triggers and
// mouse messages come from the host through SendMessage; no physics world is simulated.
using System.Linq;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public readonly int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        /// <summary>
        /// A sprite of that part of the texture, its size in units being pixels / pixelsPerUnit.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { name = texture.name, bounds = new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)) };
        }
    }

    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class GUIStyle { }

    public class Renderer : Component
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>
        /// The sprite's size under the transform's scale, around the transform's position.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position, sprite ? Vector3.Scale(sprite.bounds.size, transform.lossyScale) : Vector3.zero);
    }

    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public int fontSize;
        public Color color = Color.white;
    }

    /// <summary>
    /// An orthographic camera looking along +z.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5, nearClipPlane = 0.3f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;

        /// <summary>
        /// The first enabled camera on an active object tagged "MainCamera".
        /// </summary>
        public static Camera main => Host.world.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            return transform.position + new Vector3((position.x - 0.5f) * 2 * halfWidth, (position.y - 0.5f) * 2 * halfHeight, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;

        public void Play()
        {
            Host.Write("AudioSource.Play " + clip?.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Host.Write("AudioSource.PlayClipAtPoint " + clip?.name + " " + position);
        }
    }

    public class AudioListener : Behaviour { }

    /// <summary>
    /// A box of one unit, under the transform's scale, around the transform's position.
    /// </summary>
    public class Collider : Component
    {
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 center;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest collider of an active object that the ray enters within the distance; one
        /// that holds the origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float length = (float)System.Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            foreach (var collider in Host.world.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()))
            {
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                Bounds box = collider.bounds;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = origin[axis], d = direction[axis] / length;
                    if (d == 0)
                    {
                        if (o < box.min[axis] || o > box.max[axis])
                            exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (box.min[axis] - o) / d, t2 = (box.max[axis] - o) / d;
                    enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                    exit = System.Math.Min(exit, System.Math.Max(t1, t2));
                }
                if (enter >= 0 && enter <= exit && enter <= distance)
                {
                    distance = enter;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }
}
