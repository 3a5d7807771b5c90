// Stand-in for Unity's physics (box colliders, trigger messages, rigidbodies) and for the scene
// components that only keep their values here (Renderer, Material, Light, Animator, ParticleSystem):
// nothing is drawn or simulated beyond what shared/DESIGN.md's rule 7 gives. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public class Collider : Component
    {
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    // A box centred at its transform's position.
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The test ignores the transform's rotation and scale, unlike Unity, whose box collider
        /// turns and scales with its transform.
        /// </summary>
        internal bool Overlaps(BoxCollider other)
        {
            Vector3 d = transform.position - other.transform.position, s = (size + other.size) / 2;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }

        internal float Distance(Vector3 point)
        {
            Vector3 d = point - transform.position, h = size / 2;
            return new Vector3(Math.Max(Math.Abs(d.x) - h.x, 0), Math.Max(Math.Abs(d.y) - h.y, 0), Math.Max(Math.Abs(d.z) - h.z, 0)).magnitude;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;

        // Pushes the body away from the point, less the farther it is, none beyond the radius; the
        // point is taken that much lower, which lifts the body.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float falloff = 1 - (transform.position - explosionPosition).magnitude / explosionRadius;
            if (falloff > 0)
            {
                velocity += away.normalized * explosionForce * falloff / mass;
            }
        }
    }

    public static class Physics
    {
        private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Engine.Live<BoxCollider>().Where(c => c.Distance(position) <= radius).ToArray();

        // Moves the rigidbodies, then sends OnTriggerEnter on a pair's first frame of overlap and
        // OnTriggerStay on every frame of it, to both objects (rule 7).
        internal static void Step()
        {
            // Bodies move by their velocity alone, with no gravity or drag, unlike Unity, where
            // rigidbodies fall by default.
            foreach (Rigidbody body in Engine.Live<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<BoxCollider> colliders = Engine.Live<BoxCollider>();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider a = colliders[i], b = colliders[j];
                    // Any two overlapping boxes get the messages here, unlike Unity, which sends
                    // them only when a collider is a trigger and one of the objects has a
                    // rigidbody.
                    if (a.destroyed || b.destroyed || !a.Overlaps(b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    foreach (string message in touching.Contains((a, b)) ? new[] { "OnTriggerStay" } : new[] { "OnTriggerEnter", "OnTriggerStay" })
                    {
                        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(mb => Engine.Call(mb, message, b));
                        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(mb => Engine.Call(mb, message, a));
                    }
                }
            }
            touching = now;
        }
    }

    public class Material
    {
        public readonly HashSet<string> keywords = new HashSet<string>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }

        public Material(Material source)
        {
            keywords.UnionWith(source.keywords);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetColor(string name, Color value) => colors[name] = value;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override void Copied() => material = new Material(material);
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public HashSet<string> triggers = new HashSet<string>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);

        internal override void Copied()
        {
            bools = new Dictionary<string, bool>(bools);
            triggers = new HashSet<string>(triggers);
        }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f, startSpeed = 5f, startLifetime = 5f;
        public bool isPlaying { get; private set; } = true;
        private bool emitting = true;

        public EmissionModule emission => new EmissionModule(this);

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        // No particles are simulated, so there are none to clear.
        public void Clear() { }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) => this.system = system;

            public bool enabled
            {
                get => system.emitting;
                set => system.emitting = value;
            }
        }
    }
}
