// Stand-in for the Unity engine, not Unity's code: the components and assets that the game's
// scripts call. Rendering, animation, particles and navigation are placeholders that keep the
// state the scripts set; colliders and the character controller do plain geometry.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        bool ownCopies;

        // As Unity's accessors do, the first read gives this renderer its own copies of its materials.
        public Material[] materials
        {
            get
            {
                if (!ownCopies) sharedMaterials = sharedMaterials.Select(m => new Material(m)).ToArray();
                ownCopies = true;
                return (Material[])sharedMaterials.Clone();
            }
        }

        public Material material { get => materials[0]; set => sharedMaterials[0] = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] float duration = 1f;
        float playedAt = float.NegativeInfinity;

        public struct MainModule { public float duration; }

        public MainModule main => new MainModule { duration = duration };
        public bool isPlaying => Time.time - playedAt < duration;

        public void Play() => playedAt = Time.time;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
    }

    /// <summary>Moves its object and stops at the floor, y = 0.</summary>
    public class CharacterController : Component
    {
        public void Move(Vector3 motion)
        {
            Vector3 next = transform.position + motion;
            next.y = next.y < 0 ? 0 : next.y;
            transform.position = next;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity += force;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
