// Stand-in for the Unity engine's built-in components that the game's scripts call: plain physics
// (Rigidbody, sphere colliders, Physics.Raycast) and the rendering and device parts, which only keep
// what is set on them (Camera, Renderer, Material, WebCamTexture, ParticleSystem, Animator, Canvas,
// Sprite). Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        internal Vector3 force;
        public bool isKinematic;
        internal bool useGravity = true;
        internal float mass = 1;
        internal Vector3 velocity;

        /// <summary>A force over the next physics step.</summary>
        public void AddForce(Vector3 force) { this.force += force; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual float Radius() { return 0; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius() { return radius; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        internal float distance;
    }

    public static class Physics
    {
        internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>The nearest collider along the ray; one that holds the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            direction.Normalize();
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Vector3 oc = c.transform.position - origin;
                float r = c.Radius(), along = Vector3.Dot(oc, direction);
                float d2 = Vector3.Dot(oc, oc) - along * along;
                if (oc.magnitude <= r || along < 0 || d2 > r * r) continue;
                float at = along - Mathf.Pow(r * r - d2, 0.5f);
                if (at > hitInfo.distance) continue;
                hitInfo = new RaycastHit { collider = c, distance = at };
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;
    }

    public class Texture : Object { }

    public class Material : Object
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Texture mainTexture;

        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Sprite : Object { }

    /// <summary>A camera of the size that the host describes (Host.webCamWidth/webCamHeight).</summary>
    public class WebCamTexture : Texture
    {
        internal bool isPlaying;
        public int width { get { return Host.webCamWidth; } }
        public int height { get { return Host.webCamHeight; } }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake;
    }

    public class Animator : Behaviour
    {
        internal string state;

        public void Play(string stateName) { state = stateName; }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;
    }
}
