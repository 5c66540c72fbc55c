// Stand-in for the Unity engine, which is not rebuilt here: audio, animation, rendering and
// physics components, kept plain (art is a blank placeholder), with only the members the scripts
// call.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    /// <summary>
    /// Plays a clip for its length; isPlaying while a clip it played has time left.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode;
        internal AudioClip lastPlayed;
        private double playingUntil;

        public bool isPlaying { get { return lastPlayed != null && Engine.time < playingUntil; } }

        public void Play()
        {
            if (clip != null) PlayOneShot(clip, volume);
        }

        public void Stop() { playingUntil = 0; }

        public void PlayOneShot(AudioClip shot) { PlayOneShot(shot, 1f); }

        public void PlayOneShot(AudioClip shot, float volumeScale)
        {
            if (shot == null) return;
            lastPlayed = shot;
            playingUntil = Math.Max(playingUntil, Engine.time + shot.length);
        }

        /// <summary>
        /// Plays the clip on a temporary object at the point, removed when the clip ends.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Object.Destroy(go, clip != null ? clip.length : 0f);
        }
    }

    /// <summary>
    /// Remembers the state it was last told to play.
    /// </summary>
    public class Animator : Behaviour
    {
        internal string state;

        public void Play(string stateName) { state = stateName; }
    }

    public class Texture : Object { }

    public class Mesh : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    /// <summary>
    /// As in Unity, reading material hands back the renderer's own copy of the shared one, made on
    /// the first read and named "<name> (Instance)".
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        private Material instance;

        public Material material
        {
            get
            {
                if (sharedMaterial != null && sharedMaterial != instance)
                {
                    instance = new Material { name = sharedMaterial.name + " (Instance)", mainTexture = sharedMaterial.mainTexture };
                    sharedMaterial = instance;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    /// <summary>
    /// A box of size, centred on its transform.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    /// <summary>
    /// The game's camera looks straight down: screen x and y are world x and z.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == "MainCamera" && g.GetComponent<Camera>() != null);
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        public Ray ScreenPointToRay(Vector3 point)
        {
            return new Ray(new Vector3(point.x, transform.position.y, point.y), Vector3.down);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            return new Vector3(world.x, world.z, transform.position.y - world.y);
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        /// <summary>
        /// Hits the nearest enabled collider of an active object that the ray meets.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in Engine.LiveComponents(typeof(Collider)).Cast<Collider>())
            {
                float d;
                if (c.enabled && Meets(ray, c.transform.position, c.size * 0.5f, out d) && d <= maxDistance && d < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
                }
            }
            return hitInfo.collider != null;
        }

        private static bool Meets(Ray ray, Vector3 centre, Vector3 half, out float distance)
        {
            float near = 0, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { centre.x - half.x, centre.y - half.y, centre.z - half.z }, hi = { centre.x + half.x, centre.y + half.y, centre.z + half.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }
}
