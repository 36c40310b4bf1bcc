// Stand-in for the Unity engine: the frame loop, message dispatch, coroutines, mouse messages and
// the build's scenes. The host names the scenes, feeds Input and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float wakeAt;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static List<(string name, Action build)> scenes;
        internal static Scene active;
        internal static int pendingLoad = -1;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frameCount;
        static GameObject hovered, pressed;

        /// <summary>Names the build's scenes in order, each with the code that builds it, and loads scene 0.</summary>
        public static void Start(params (string name, Action build)[] buildScenes)
        {
            scenes = buildScenes.ToList();
            Time.timeScale = 1;
            Time.time = 0;
            Application.quit = false;
            Input.Reset();
            Load(0);
        }

        /// <summary>The scene's active objects.</summary>
        public static List<GameObject> Live() => objects.Where(go => go.activeInHierarchy).ToList();

        internal static void Print(string line) => Console.WriteLine(line);

        static void Load(int index)
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            Physics2D.Clear();
            hovered = pressed = null;
            pendingLoad = -1;
            active = new Scene { name = scenes[index].name, buildIndex = index };
            Print($"scene {active.name} ({index}) loaded");
            scenes[index].build();
        }

        public static void Frame()
        {
            frameCount++;
            // Every frame here lasts exactly one fixed step of scaled time; in Unity, deltaTime is
            // the measured frame time.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> fresh = Behaviours().ToList();
            // Awake runs only here, at the start of the frame after an object appears; Unity calls
            // Awake as soon as an active object is created, instantiated or given the component.
            foreach (MonoBehaviour mb in fresh.Where(mb => !mb.awoken)) { mb.awoken = true; Send(mb, "Awake"); }
            foreach (MonoBehaviour mb in fresh.Where(mb => !mb.started)) { mb.started = true; Send(mb, "Start"); }
            // FixedUpdate and physics run exactly once per frame while time runs, whereas Unity
            // runs as many fixed steps as the elapsed time calls for, possibly none or several.
            if (Time.timeScale > 0)
            {
                Call("FixedUpdate");
                Physics2D.Step();
            }
            Mouse();
            Call("Update");
            foreach (Coroutine c in coroutines.Where(c => c.frame < frameCount && Time.time >= c.wakeAt).ToList())
            {
                coroutines.Remove(c);
                if (c.owner) Run(c);
            }
            GUI.drawn.Clear();
            Call("OnGUI");
            foreach (GameObject go in objects.Where(go => go.dieAt <= Time.time).ToList()) Kill(go);
            Input.EndFrame();
            if (pendingLoad >= 0) Load(pendingLoad);
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            go.transform.parent?.children.Remove(go.transform);
            foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
        }

        static IEnumerable<MonoBehaviour> Behaviours() => Live().SelectMany(go => go.GetComponents<MonoBehaviour>());

        /// <summary>Update, FixedUpdate and OnGUI go to enabled, started behaviours of objects still active.</summary>
        static void Call(string message)
        {
            foreach (MonoBehaviour mb in Behaviours().ToList())
                if (mb.enabled && mb.started && mb.gameObject.activeInHierarchy && mb) Send(mb, message);
        }

        internal static void Send(GameObject go, string message, params object[] args)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Send(mb, message, args);
        }

        static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            if (!methods.TryGetValue((mb.GetType(), message), out MethodInfo m))
                methods[(mb.GetType(), message)] = m = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
                Run(new Coroutine { owner = mb, routine = routine });
        }

        /// <summary>Runs a coroutine to its next yield; a wait lasts that much scaled time, and at least one frame.</summary>
        static void Run(Coroutine c)
        {
            if (!c.routine.MoveNext()) return;
            c.wakeAt = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            c.frame = frameCount;
            coroutines.Add(c);
        }

        /// <summary>OnMouseEnter and OnMouseExit as the pointer comes onto or leaves a collider; OnMouseUp to where the press began.</summary>
        static void Mouse()
        {
            Vector3 m = Input.mousePosition;
            Vector2 p = new Vector2((m.x - Screen.width / 2f) / 100, (m.y - Screen.height / 2f) / 100);
            GameObject over = Physics2D.Colliders().FirstOrDefault(c => c.Min.x <= p.x && p.x <= c.Max.x && c.Min.y <= p.y && p.y <= c.Max.y)?.gameObject;
            if (over != hovered)
            {
                if (hovered) Send(hovered, "OnMouseExit");
                hovered = over;
                if (over) Send(over, "OnMouseEnter");
            }
            if (Input.GetKeyDown(KeyCode.Mouse0)) pressed = over;
            if (Input.GetKeyUp(KeyCode.Mouse0))
            {
                if (pressed) Send(pressed, "OnMouseUp");
                pressed = null;
            }
        }
    }
}
