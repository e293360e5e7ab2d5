// Stand-in for the Unity engine (not rebuilt): the built-in components as plain data. Sounds are
// printed as they play; there is no physics engine beyond moving rigidbodies by their velocity.
using System;

namespace UnityEngine
{
    public class PhysicMaterial
    {
        public float dynamicFriction = 0.6f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material = new PhysicMaterial();

        internal override Component Copy()
        {
            Collider c = (Collider)base.Copy();
            c.material = new PhysicMaterial { dynamicFriction = material.dynamicFriction };
            return c;
        }
    }

    /// <summary>What a collision hands its scripts: the other object's collider.</summary>
    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    /// <summary>Forces change velocity; each frame the object moves by its velocity. No collisions.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;

        public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }
        public void AddTorque(Vector3 torque) { angularVelocity += torque / mass * Time.deltaTime; }
    }

    public class Texture : Object { }

    public class Material
    {
        public Texture mainTexture;
        public void SetTexture(string propertyName, Texture texture) { mainTexture = texture; }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class AudioClip : Object { }

    /// <summary>Records and prints what plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying;

        public void Play() { isPlaying = true; EngineHost.Print("play " + clip); }
        public void Stop() { isPlaying = false; EngineHost.Print("stop " + clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { EngineHost.Print("sound " + clip); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { EngineHost.Print("sound " + clip); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour { }

    public class Projector : Behaviour { }

    public class TextMesh : Component
    {
        public string text;
    }
}
