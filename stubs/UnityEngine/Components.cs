// Stand-in for the Unity engine: cameras, animation, renderers, colliders and raycasts, navigation,
// particles and audio. They keep the state that the code reads back and draw nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5;
        public bool orthographic;
        float aspect => (float)Screen.width / Screen.height;
        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));
        public static Camera mainCamera => main;
        public static Camera[] allCameras => FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
        public static int allCamerasCount => allCameras.Length;

        // Half the view's height at distance z in front of the camera.
        float HalfHeight(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(v.z);
            return h == 0 ? new Vector3(Screen.width / 2f, Screen.height / 2f, v.z)
                : new Vector3((0.5f + v.x / (h * aspect) / 2) * Screen.width, (0.5f + v.y / h / 2) * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z);
            return transform.position + transform.rotation * new Vector3((p.x / Screen.width - 0.5f) * 2 * h * aspect, (p.y / Screen.height - 0.5f) * 2 * h, p.z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), far = ScreenToWorldPoint(new Vector3(p.x, p.y, farClipPlane));
            return new Ray(near, far - near);
        }
    }

    public class AudioListener : Behaviour { public static float volume = 1; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// These bodies are empty, so no clip plays or stops and nothing is heard, where Unity's
        /// AudioSource plays through the listener.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip c) { }
    }

    // ---- animation ----
    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }

    [Serializable]
    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float speed = 1, time;
        public bool enabled;
        public float length => clip ? clip.length : 1;
    }

    // Play/CrossFade set what plays; a clip stops after its length (AnimationClip.length, 1 s by default).
    // The art's clip lengths and events come from Assets/Resources/AnimationClips.txt: an event calls its
    // function on the object as SendMessage does, its argument converted to the function's parameter.
    public class Animation : Behaviour, IEnumerable
    {
        static Dictionary<string, string[]> clipData;
        static string[] ClipData(string name)
        {
            if (clipData == null)
            {
                clipData = new Dictionary<string, string[]>();
                TextAsset t = Resources.Load<TextAsset>("AnimationClips");
                foreach (string l in t == null ? new string[0] : t.text.Split('\n'))
                    if (l.Trim().Length > 0 && !l.StartsWith("#")) { string[] w = l.Split(' ', StringSplitOptions.RemoveEmptyEntries); clipData[w[0]] = w; }
            }
            return clipData.TryGetValue(name, out string[] d) ? d
                : clipData.Where(p => p.Key[0] == '*' && name.EndsWith(p.Key.Substring(1))).OrderBy(p => -p.Key.Length).Select(p => p.Value).FirstOrDefault();
        }
        static float Num(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        void Fire(string fn, string arg)
        {
            foreach (Component c in gameObject.GetComponents<Component>())
            {
                System.Reflection.MethodInfo m = Engine.Method(c.GetType(), fn, arg != null);
                Type pt = m?.GetParameters().FirstOrDefault()?.ParameterType;
                Engine.Call(c, fn, arg == null || pt == null ? null : pt.IsEnum ? Enum.Parse(pt, arg) : Convert.ChangeType(arg, pt, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        public AnimationClip clip;
        public AnimationCullingType cullingType;
        internal List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public IEnumerator GetEnumerator() => states.ToList().GetEnumerator();
        public bool isPlaying => states.Any(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled == true;
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public void AddClip(AnimationClip c, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = c, name = newName });
            string[] d = c ? ClipData(newName) ?? ClipData(c.name) : null;
            if (d != null) c.length = Num(d[1]);
        }
        public bool Play()
        {
            if (!clip) return false;
            if (!states.Any(s => s.clip == clip)) AddClip(clip, clip.name);
            return Play(states.First(s => s.clip == clip).name);
        }
        public bool Play(string animation)
        {
            AnimationState st = this[animation];
            if (st == null) return false;
            foreach (AnimationState s in states) if (s != st) { s.enabled = false; s.time = 0; }
            if (!st.enabled) st.time = 0;
            st.enabled = true;
            return true;
        }
        /// <summary>
        /// This switches at once and ignores fadeLength, where Unity blends the two clips' weights
        /// over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);
        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }

        internal override void EngineUpdate()
        {
            if (!enabled) return;
            foreach (AnimationState s in states.Where(s => s.enabled).ToList())
            {
                float from = s.time;
                s.time += Time.deltaTime * s.speed;
                foreach (string e in (ClipData(s.name) ?? ClipData(s.clip ? s.clip.name : "") ?? new string[2]).Skip(2))
                {
                    string[] ev = e.Split(':');
                    float at = Num(ev[0]);
                    if (s.enabled && (at > from || at == 0 && from == 0) && at <= s.time) Fire(ev[1], ev.Length > 2 ? ev[2] : null);
                }
                if (s.enabled && s.time >= s.length) { s.enabled = false; s.time = 0; }
            }
        }
    }

    // ---- rendering ----
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public Material material
        {
            get { if (!own) own = sharedMaterial = sharedMaterial ? new Material(sharedMaterial) : new Material((Shader)null); return own; }
            set { own = sharedMaterial = value; }
        }
        Material own;
    }
    public class SkinnedMeshRenderer : Renderer { }

    // ---- physics: axis-aligned bounds, rotation ignored ----
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center;
        internal virtual Vector3 Size => Vector3.zero;
        internal Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(Size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one; internal override Vector3 Size => size; }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        internal override Vector3 Size => new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2);
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && c.bounds.IntersectRay(ray, out float d) && (!hitInfo.collider || d < hitInfo.distance))
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * d, distance = d, collider = c };
            return hitInfo.collider;
        }

        // OnTriggerEnter/Stay/Exit for the objects that have such a handler, against every other
        // enabled collider whose bounds overlap theirs (either one a trigger).
        static Dictionary<Collider, HashSet<Collider>> touching = new Dictionary<Collider, HashSet<Collider>>();
        static readonly string[] handlers = { "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit" };
        /// <summary>
        /// Unity reports trigger contacts only when at least one object of the pair has a
        /// Rigidbody. Here no Rigidbody is needed, so any overlapping pair with a trigger reports.
        /// </summary>
        internal static void Triggers()
        {
            Collider[] all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            foreach (Collider r in all.Where(c => c.GetComponents<MonoBehaviour>().Any(m => handlers.Any(n => Engine.Method(m.GetType(), n, true) != null))).Concat(touching.Keys.ToList()).Distinct().ToList())
            {
                if (!touching.TryGetValue(r, out HashSet<Collider> was)) was = new HashSet<Collider>();
                HashSet<Collider> now = new HashSet<Collider>(r && r.enabled && r.gameObject.activeInHierarchy ? all.Where(c => c != r && (c.isTrigger || r.isTrigger) && Overlap(r.bounds, c.bounds)) : new Collider[0]);
                foreach (Collider c in now) r.SendMessage(was.Contains(c) ? "OnTriggerStay" : "OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
                foreach (Collider c in was.Where(c => !now.Contains(c) && c)) if (r) r.SendMessage("OnTriggerExit", c, SendMessageOptions.DontRequireReceiver);
                if (now.Count > 0 && r) touching[r] = now; else touching.Remove(r);
            }
        }
        static bool Overlap(Bounds a, Bounds b) => a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
        internal static void Reset() => touching.Clear();
    }

    // ---- navigation: a straight line toward the destination at speed ----
    public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120, acceleration = 8, stoppingDistance, radius = 0.5f, height = 2;
        public bool updatePosition = true, updateRotation = true;
        public int avoidancePriority = 50;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public Vector3 velocity;
        Vector3 target;
        bool path, stopped;
        // A new destination moves a stopped agent again (Unity 4).
        public Vector3 destination { get => path ? target : transform.position; set => SetDestination(value); }
        /// <summary>
        /// This always returns true and never plans a path, where Unity returns false when the
        /// agent is not on a NavMesh.
        /// </summary>
        public bool SetDestination(Vector3 t) { target = t; path = true; stopped = false; return true; }
        public bool hasPath => path;
        public float remainingDistance => path ? Vector3.Distance(transform.position, target) : 0;
        public void Stop() { stopped = true; velocity = Vector3.zero; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; path = false; velocity = Vector3.zero; return true; }

        internal override void EngineUpdate()
        {
            if (!enabled || !path || stopped || Time.deltaTime <= 0) return;
            Vector3 pos = transform.position, to = target - pos;
            if (to.magnitude <= Math.Max(stoppingDistance, 0.01f)) { path = false; velocity = Vector3.zero; return; }
            // The agent moves at full speed from the first frame and turns at once. Acceleration,
            // angularSpeed, radius and avoidance are ignored, unlike Unity's agent, which speeds
            // up, turns at angularSpeed and steers around obstacles on the mesh.
            Vector3 next = Vector3.MoveTowards(pos, target, speed * Time.deltaTime);
            velocity = (next - pos) / Time.deltaTime;
            if (updatePosition) transform.position = next;
            Vector3 flat = new Vector3(to.x, 0, to.z);
            if (updateRotation && flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    // ---- particles (legacy and Shuriken): settings only ----
    public class ParticleEmitter : Component
    {
        public float minSize = 0.1f, maxSize = 0.1f, emitterVelocityScale = 0.05f;
        public Vector3 worldVelocity, localVelocity, rndVelocity;
    }
    public class ParticleAnimator : Component
    {
        public Vector3 force, rndForce;
        public float sizeGrow;
    }
    public class ParticleRenderer : Renderer
    {
        public float lengthScale = 2, velocityScale, maxParticleSize = 0.25f;
        public float maxPartileSize { get => maxParticleSize; set => maxParticleSize = value; }
    }
    /// <summary>
    /// This holds startSize only, and no particles are emitted or drawn, unlike Unity's
    /// ParticleSystem.
    /// </summary>
    public class ParticleSystem : Component { public float startSize = 1; }

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className) { }
        /// <summary>
        /// These bodies are empty, so no Java class is reached: calls do nothing and GetStatic
        /// gives the type's default, where Unity calls into the Android Java side.
        /// </summary>
        public void CallStatic(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) => default;
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}
