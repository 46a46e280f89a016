// Stand-in for Unity's 2D rendering and animation (UnityEngine): sprites, renderers, materials, Animator and ParticleSystem as plain state holders
// whose controller events and particle collisions the host sets; nothing is drawn.
using System;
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

    /// <summary>
    /// Host-facing, not Unity API: what a controller's clips do when one of the animator's parameters is set to value, at
    /// most once per interval of the animator's own time: send message to the animator's GameObject, as an animation event
    /// does, or emit one particle from the ParticleSystem of the child named emitFrom.
    /// </summary>
    public class ControllerEvent
    {
        public string parameter;
        public object value;
        public float interval;
        public string message;
        public string emitFrom;
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>Host-facing, not Unity API: the events its clips carry.</summary>
        public List<ControllerEvent> events = new List<ControllerEvent>();
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        private readonly Dictionary<ControllerEvent, float> fired = new Dictionary<ControllerEvent, float>();
        [NonSerialized] private float clock;
        [NonSerialized] private float clockSynced;
        private float playSpeed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed
        {
            get => playSpeed;
            set
            {
                Clock();
                playSpeed = value;
            }
        }

        // The animator's own time: game time run at its speed.
        private float Clock()
        {
            clock += (Time.time - clockSynced) * playSpeed;
            clockSynced = Time.time;
            return clock;
        }

        // Runs the controller's events for a parameter just set; none while the animator's time stands still.
        private void Play(string name, object value)
        {
            if (runtimeAnimatorController == null || Time.deltaTime * playSpeed <= 0)
            {
                return;
            }
            float now = Clock();
            foreach (ControllerEvent e in runtimeAnimatorController.events)
            {
                if (e.parameter != name || !value.Equals(e.value) || (fired.TryGetValue(e, out float at) && now - at < e.interval))
                {
                    continue;
                }
                fired[e] = now;
                if (e.emitFrom != null)
                {
                    transform.Find(e.emitFrom).GetComponent<ParticleSystem>().Emit(1);
                }
                else
                {
                    PlayerLoop.SendToObject(gameObject, e.message, null);
                }
            }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            Play(name, value);
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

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
            Play(name, value);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            layerWeights[layerIndex] = weight;
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>Host-set, not Unity API, standing in for the collision module: the layers its particles hit, and how far along the system's right they fly.</summary>
        public int collidesWith;
        public float collisionLength;

        public bool isPlaying { get; private set; }

        /// <summary>Each particle sends OnParticleCollision, with this system's GameObject, to the first collider on the collision layers within reach.</summary>
        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.right, collisionLength, collidesWith);
                if (hit)
                {
                    PlayerLoop.SendToObject(hit.collider.gameObject, "OnParticleCollision", gameObject);
                }
            }
        }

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
