// Stand-in for the Unity engine's player loop: the one host-facing class. The host (the example
// program, or a test) lists its scenes, loads one, feeds input and runs frames of 1/60 s; this class
// sends the MonoBehaviour messages, runs Invoke and coroutines, steps the plain physics every 0.02 s,
// clones objects for Instantiate and destroys objects at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Host
    {
        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double at;
            public float repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        internal static bool inputHeld;
        internal static bool inFixedStep;
        internal static double time, fixedTime;
        internal static int frameCount, loadedLevel = -1, pendingScene = -1;

        /// <summary>The scene list by build index: each entry builds its scene's objects.</summary>
        public static Action[] scenes = new Action[0];
        /// <summary>Where Debug.Log lines go.</summary>
        public static Action<string> log = Console.WriteLine;
        /// <summary>Runs before each physics step, so the host can feed sensor samples.</summary>
        public static Action onFixedStep;
        /// <summary>Exceptions thrown by the scripts, logged and passed over as Unity does.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        public static bool quit;
        public static int webCamWidth = 1280, webCamHeight = 720;

        /// <summary>An empty scene, fresh input and time, prefs read from the file (none: empty), a seed.</summary>
        public static void Reset(string prefsFile, int seed, int screenWidth, int screenHeight)
        {
            foreach (GameObject g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            objects.Clear();
            destroyQueue.Clear();
            routines.Clear();
            invokes.Clear();
            touching.Clear();
            errors.Clear();
            time = fixedTime = 0;
            frameCount = 0;
            loadedLevel = pendingScene = -1;
            quit = false;
            onFixedStep = null;
            Input.gyro = new Gyroscope();
            ClearInput();
            Screen.width = screenWidth;
            Screen.height = screenHeight;
            Random.generator = new System.Random(seed);
            PlayerPrefs.Load(prefsFile);
            Advertisement.isInitialized = false;
        }

        /// <summary>Destroys the current scene's objects and builds the scene at that build index.</summary>
        public static void LoadScene(int index)
        {
            destroyQueue.AddRange(objects.Where(o => o.transform.parent == null));
            DestroyQueued();
            invokes.Clear();
            routines.Clear();
            touching.Clear();
            loadedLevel = index;
            pendingScene = -1;
            building = true;
            try { scenes[index](); }
            finally { building = false; }
            foreach (GameObject g in objects.ToList()) Activated(g);
        }

        /// <summary>Marks an object and its children as an asset: outside the scene, no messages.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in Tree(go.transform)) { t.gameObject.inScene = false; objects.Remove(t.gameObject); }
            return go;
        }

        public static GameObject Find(string name)
        {
            return objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? objects.FirstOrDefault(g => g.name == name);
        }

        public static void Tap()
        {
            Input.currentTouches = new Touch[1];
            Input.mouseDown = true;
        }

        public static void KeyDown(KeyCode key) { Input.keysDown.Add(key); }

        public static void SetAttitude(Quaternion attitude) { Input.gyro.attitude = attitude; }

        public static void SetMotion(Vector3 userAcceleration, Vector3 rotationRate)
        {
            Input.gyro.userAcceleration = userAcceleration;
            Input.gyro.rotationRate = Input.gyro.rotationRateUnbiased = rotationRate;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++) Frame();
        }

        /// <summary>One frame: Start, the physics steps due (FixedUpdate, then physics), Update,
        /// Invoke, coroutines, then the destroys and a scene load asked for during the frame.</summary>
        public static void Frame()
        {
            frameCount++;
            // Game time advances exactly 1/60 s per frame whatever the real time, so every run
            // with the same input and seed repeats.
            time = frameCount / 60.0;
            foreach (MonoBehaviour b in Running(false)) { b.started = true; Send(b, "Start"); }
            int steps = 0;
            while (fixedTime + 0.02 <= time + 1e-9)
            {
                fixedTime += 0.02;
                // Fixed steps are every 0.02 s. Example: frame 1 at 0.0167 s runs none and frame 2
                // at 0.0333 s runs one, so five of every six frames get a step.
                steps++;
                inFixedStep = true;
                if (onFixedStep != null) onFixedStep();
                foreach (MonoBehaviour b in Running(true)) Send(b, "FixedUpdate");
                StepPhysics();
                inFixedStep = false;
            }
            // Unlike Unity, which sends LateUpdate after every Update, this loop sends only Start,
            // FixedUpdate and Update, so a script's LateUpdate never runs.
            foreach (MonoBehaviour b in Running(true)) Send(b, "Update");
            RunInvokes();
            RunCoroutines();
            DestroyQueued();
            // Input given in a frame with no physics step stays down one more frame, so that
            // FixedUpdate readers see it too.
            if (steps > 0 || inputHeld) ClearInput();
            else inputHeld = true;
            if (pendingScene >= 0) LoadScene(pendingScene);
        }

        static void ClearInput()
        {
            Input.currentTouches = new Touch[0];
            Input.mouseDown = false;
            Input.keysDown.Clear();
            inputHeld = false;
        }

        static List<MonoBehaviour> Running(bool started)
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .Where(b => !b.destroyed && b.enabled && b.awoken && b.started == started).ToList();
        }

        internal static IEnumerable<Transform> Tree(Transform t)
        {
            return new[] { t }.Concat(t.children.ToList().SelectMany(Tree));
        }

        internal static IEnumerable<MonoBehaviour> Behaviours(GameObject g)
        {
            return Tree(g.transform).SelectMany(t => t.gameObject.components).OfType<MonoBehaviour>().Where(b => !b.destroyed);
        }

        /// <summary>Sends Awake to the behaviours that have just become active in the scene.</summary>
        internal static void Activated(GameObject g)
        {
            // Only Awake is sent; Unity follows Awake with OnEnable, which this stub never sends.
            if (building || !g.inScene || !g.activeInHierarchy) return;
            foreach (MonoBehaviour b in Behaviours(g).ToList())
            {
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name);
            }
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message by name, the most derived method winning; none: nothing.</summary>
        internal static object Send(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                log("Exception in " + b.GetType().Name + "." + name + ": " + e.InnerException);
                return null;
            }
        }

        internal static object Call(MonoBehaviour b, string name, object value)
        {
            if (Method(b.GetType(), name) == null) throw new MissingMethodException(b.GetType().Name, name);
            return Send(b, name, value);
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { target = b, method = method, at = time + delay, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToList())
            {
                // A repeating call due several times in one frame runs that many times.
                while (i.target && i.at <= time + 1e-6)
                {
                    Call(i.target, i.method, null);
                    if (i.repeat < 0) { invokes.Remove(i); break; }
                    i.at += i.repeat;
                }
                if (!i.target) invokes.Remove(i);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { owner = b, routine = routine, name = name };
            if (Step(c)) routines.Add(c);
            return c;
        }

        static bool Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                errors.Add(e);
                log("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
                return false;
            }
            // A yielded Coroutine, WaitForFixedUpdate or WaitForEndOfFrame also resumes next frame
            // here, while Unity waits for the nested routine to end or for that point in the
            // frame.
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            // null (or anything else) waits for the next frame
            c.resumeAt = wait != null ? time + wait.seconds : time + 1e-3;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in routines.ToList())
            {
                if (!routines.Contains(c)) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) routines.Remove(c);
                else if (c.resumeAt <= time + 1e-6 && !Step(c)) routines.Remove(c);
            }
        }

        static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject g = o as GameObject;
            Component c = o as Component;
            if (g != null)
            {
                List<MonoBehaviour> on = Behaviours(g).Where(b => b.awoken).ToList();
                foreach (MonoBehaviour b in on.Where(b => b.enabled && b.gameObject.activeInHierarchy)) Send(b, "OnDisable");
                foreach (MonoBehaviour b in on) Send(b, "OnDestroy");
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                foreach (Transform t in Tree(g.transform).ToList())
                {
                    t.gameObject.destroyed = true;
                    t.gameObject.components.ForEach(x => x.destroyed = true);
                    objects.Remove(t.gameObject);
                }
            }
            else if (c != null && !(c is Transform))
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken)
                {
                    if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (c == null)
            {
                o.destroyed = true;
            }
        }

        /// <summary>Integrates the rigidbodies, then sends OnTriggerEnter to both objects of each
        /// pair that starts to overlap where one collider is a trigger.</summary>
        static void StepPhysics()
        {
            // Unlike Unity's rigidbodies, these have no drag and pass through colliders without
            // any collision response.
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>().Where(r => !r.isKinematic))
            {
                rb.velocity += (rb.force / rb.mass + (rb.useGravity ? Physics.gravity : Vector3.zero)) * Time.fixedDeltaTime;
                rb.force = Vector3.zero;
                rb.transform.position += rb.velocity * Time.fixedDeltaTime;
            }
            Collider[] all = Object.FindObjectsOfType<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Trigger messages fire here without either object having a Rigidbody, which
                    // Unity requires. Only OnTriggerEnter is sent; Unity also sends OnTriggerStay,
                    // OnTriggerExit and the OnCollision messages.
                    if (!(a.isTrigger || b.isTrigger) || !a || !b) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.Radius() + b.Radius()) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (MonoBehaviour m in Listeners(a)) Send(m, "OnTriggerEnter", b);
                    foreach (MonoBehaviour m in Listeners(b)) Send(m, "OnTriggerEnter", a);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static List<MonoBehaviour> Listeners(Component c)
        {
            return c.gameObject.components.OfType<MonoBehaviour>().Where(m => m.awoken && !m.destroyed).ToList();
        }

        /// <summary>Instantiate: a fresh instance of each component of the hierarchy with its public
        /// fields copied, references into the hierarchy pointing at the clones.</summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position = null, Quaternion? rotation = null) where T : Object
        {
            GameObject source = original is Component ? ((Component)(object)original).gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("Instantiate takes a GameObject or a Component");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
                {
                    // Only public fields are copied, so a private [SerializeField] field keeps its
                    // default in the clone, while Unity copies every serialized field.
                    foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (!f.IsInitOnly) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                    }
                }
            }
            finally { building = wasBuilding; }
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            t.SetParent(parent);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else { t.localPosition = source.transform.localPosition; t.localRotation = source.transform.localRotation; }
            Activated(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.tag = source.tag;
            g.active = source.active;
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed)) map[c] = g.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
            {
                Transform t = CloneTree(child.gameObject, map).transform;
                t.parentTransform = g.transform;
                g.transform.children.Add(t);
            }
            return g;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (o != null && map.TryGetValue(o, out mapped)) return mapped;
            UnityEvent e = value as UnityEvent;
            if (e != null) return e.Clone(x => Remap(x, map));
            Array a = value as Array;
            if (a != null)
            {
                Array b = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList b = (IList)Activator.CreateInstance(value.GetType());
                foreach (object x in list) b.Add(Remap(x, map));
                return b;
            }
            return value;
        }
    }
}
