// Stand-in for Unity's 2D rendering and animation (UnityEngine): sprites, renderers, materials, Animator and ParticleSystem as plain state holders; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }

    public class Sprite : Object
    {
        /// <summary>Local bounds in world units; settable here so the host can size a sprite (default 1 x 1).</summary>
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        private Material current;

        public bool enabled { get; set; } = true;

        /// <summary>Never null: a renderer starts with a default material of its own.</summary>
        public Material material
        {
            get
            {
                if (ReferenceEquals(current, null))
                {
                    current = new Material { name = "Default Material" };
                }
                return current;
            }
            set => current = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        /// <summary>World bounds: the sprite's bounds scaled by the transform, centred on its position; zero size without a sprite.</summary>
        public Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Bounds local = sprite.bounds;
                Vector3 scale = transform.lossyScale;
                Vector3 size = new Vector3(
                    Mathf.Abs(local.size.x * scale.x),
                    Mathf.Abs(local.size.y * scale.y),
                    Mathf.Abs(local.size.z * scale.z));
                return new Bounds(transform.TransformPoint(local.center), size);
            }
        }
    }

    public class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        /// <summary>A trigger is stored as a bool set to true; no state machine consumes it here.</summary>
        public void SetTrigger(string name)
        {
            bools[name] = true;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            layerWeights[layerIndex] = weight;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
