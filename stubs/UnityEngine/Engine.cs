// Stand-in for the Unity engine: the frame loop that the host (the scene's program) drives. Each frame
// gives the touches, starts new behaviours, updates them, resumes coroutines and moves animations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static Vector2[] lastTaps = new Vector2[0];
        static int frameCount;
        public static bool quit;

        /// <summary>Empties the scene and sets the screen, the PlayerPrefs file and, for a repeatable run, the random seed.</summary>
        public static void Reset(int width, int height, string prefsFile, int? seed = null)
        {
            Random.generator = seed == null ? new System.Random() : new System.Random(seed.Value);
            scene.Clear();
            routines.Clear();
            lastTaps = new Vector2[0];
            Time.time = 0;
            quit = false;
            Screen.width = width;
            Screen.height = height;
            PlayerPrefs.file = prefsFile;
            PlayerPrefs.Forget();
            TouchScreenKeyboard.open = null;
        }

        /// <summary>Takes an object out of the scene so that it serves only as a template (a prefab).</summary>
        public static void MakePrefab(GameObject go)
        {
            scene.Remove(go);
            foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
        }

        /// <summary>The objects in the scene now.</summary>
        public static GameObject[] Objects => scene.ToArray();

        /// <summary>The keyboard the game opened last, or null.</summary>
        public static TouchScreenKeyboard Keyboard => TouchScreenKeyboard.open;

        /// <summary>Runs one frame; taps begin touches in this frame and end them in the next.</summary>
        public static void Frame(float deltaTime, Vector2[] taps = null, string keyUp = null)
        {
            taps = taps ?? new Vector2[0];
            Input.touches = taps.Select(p => new Touch { position = p, phase = TouchPhase.Began })
                .Concat(lastTaps.Select(p => new Touch { position = p, phase = TouchPhase.Ended })).ToArray();
            Input.keyUp = keyUp;
            lastTaps = taps;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            frameCount++;
            MonoBehaviour[] behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started)) {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
                if (scene.Contains(behaviour.gameObject)) Call(behaviour, "Update");
            foreach (Routine routine in routines.ToArray())
                if (routine.frame < frameCount && routine.until <= Time.time && routine.body.Current is not WWW { isDone: false }) {
                    routines.Remove(routine);
                    Resume(routine);
                }
            foreach (GameObject go in scene.ToArray()) go.GetComponent<Animation>()?.Advance(deltaTime);
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour behaviour in Behaviours()) Call(behaviour, "OnApplicationPause", paused);
        }

        static MonoBehaviour[] Behaviours() => scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        /// <summary>Calls a message method if the behaviour has one; an exception is logged, as the engine does.</summary>
        internal static void Call(MonoBehaviour behaviour, string methodName, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != args.Length) return;
            try {
                method.Invoke(behaviour, args);
            } catch (TargetInvocationException e) {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Resume(Routine routine)
        {
            if (!scene.Contains(routine.owner.gameObject)) return;
            try {
                if (!routine.body.MoveNext()) return;
            } catch (Exception e) {
                Debug.LogError(e);
                return;
            }
            routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            routine.frame = frameCount;
            routines.Add(routine);
        }
    }
}
