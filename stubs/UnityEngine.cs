// Stand-in for the Unity engine (UnityEngine and its UI, Audio, SceneManagement and Playables
// modules). It draws nothing and plays no sound: it keeps the state the game code sets, logs what a
// device would do, and runs the player loop one frame per PlayerLoop.RunFrame call, on the calling
// thread. Only the members the game code, the host and the other stand-ins call are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        internal static readonly List<Object> live = new List<Object>();
        internal bool destroyed;
        public string name;
        public HideFlags hideFlags;

        public Object() { live.Add(this); }

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// A ScriptableObject is copied through its serialized fields; a Component or GameObject
        /// gives a new GameObject with the same components, their public fields copied, and its children.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is ScriptableObject)
            {
                var copy = (T)Activator.CreateInstance(original.GetType());
                JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(original), copy);
                return copy;
            }
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var clone = Clone(source);
            return original is GameObject ? (T)(Object)clone : (T)(Object)clone.components[source.components.IndexOf((Component)(Object)original)];
        }

        static GameObject Clone(GameObject source)
        {
            // The clone keeps the source's name; Unity appends "(Clone)" to it.
            var clone = new GameObject(source.name) { active = false, layer = source.layer };
            foreach (var component in source.components)
            {
                var copy = component is Transform ? clone.transform : clone.Attach((Component)Activator.CreateInstance(component.GetType()));
                // Only public fields are copied, and by reference, so a list is shared; Unity also
                // copies private serialized fields and duplicates collections.
                foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(copy, field.GetValue(component));
            }
            foreach (var child in source.transform.children) Clone(child.gameObject).transform.SetParent(clone.transform);
            clone.SetActive(source.active);
            return clone;
        }

        /// <summary>
        /// Destruction is immediate here; Unity defers it to the end of the frame, so the object
        /// still tests true until then.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) Destroy(child.gameObject);
                foreach (var component in go.components.ToList()) Destroy(component);
                go.onDestroy?.Invoke();
            }
            else if (obj is MonoBehaviour behaviour && behaviour.awake)
            {
                if (behaviour.gameObject.active) behaviour.Message("OnDisable");
                behaviour.Message("OnDestroy");
            }
            obj.destroyed = true;
            live.Remove(obj);
        }

        public static void DestroyImmediate(Object obj) => Destroy(obj);

        /// <summary>
        /// Does nothing, as no load here removes objects; Unity moves the object into a scene kept
        /// across loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs; Unity's CreateInstance also calls Awake and OnEnable on the
        /// new asset.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal Action onDestroy;
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
        }

        public bool activeSelf => active;

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// On an active object the behaviour wakes at once (Awake, OnEnable); on an inactive one it
        /// waits for SetActive(true).
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            var component = (T)Attach(Activator.CreateInstance<T>());
            if (active && component is MonoBehaviour behaviour) behaviour.Wake();
            return component;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Only this object's behaviours are told; in Unity, the behaviours of its active
            // children are enabled or disabled with it.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (value) behaviour.Wake();
                else if (behaviour.awake) behaviour.Message("OnDisable");
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are included; Unity's call without includeInactive leaves them out.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>Calls the method of that name, public or not, on each behaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no behaviour has is skipped silently; Unity's default RequireReceiver
            // option logs an error.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Message(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Message("Awake");
            }
            Message("OnEnable");
        }

        internal void Message(string method, object arg = null)
        {
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var m = type.GetMethod(method, flags);
                if (m == null) continue;
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
                return;
            }
        }

        /// <summary>Runs the routine to its first yield now, then on each frame's coroutine step.</summary>
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartRoutine(this, routine);
    }

    /// <summary>The host's frame loop: what Unity's player loop would do, one call a frame.</summary>
    public static class PlayerLoop
    {
        internal static readonly List<Action> fixedUpdate = new List<Action>(), update = new List<Action>();
        static readonly List<(MonoBehaviour owner, IEnumerator body)> routines = new List<(MonoBehaviour, IEnumerator)>();

        /// <summary>
        /// Advances Time, gives each behaviour of an active object Start once, then FixedUpdate and
        /// Update (with UniRx's and DOTween's frame work after each), then steps coroutines.
        /// </summary>
        public static void RunFrame(float seconds = 1f / 60)
        {
            Time.Advance(seconds);
            var behaviours = Object.live.OfType<MonoBehaviour>().Where(b => b.awake && b.gameObject.active).ToList();
            void Each(string message)
            {
                foreach (var b in behaviours)
                    if (b && b.gameObject.active) b.Message(message);
            }
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Message("Start");
            }
            // Runs once a frame, whatever the seconds; Unity runs FixedUpdate as often as its 0.02
            // s fixed step fits the elapsed time.
            Each("FixedUpdate");
            Hooks(fixedUpdate);
            Each("Update");
            Hooks(update);
            // Any yielded value other than WaitForSecondsRealtime waits one frame; Unity runs a
            // yielded nested routine to its end first.
            foreach (var r in routines.ToList())
                if (!r.owner || !r.owner.gameObject.active || !(r.body.Current is WaitForSecondsRealtime w && w.keepWaiting) && !r.body.MoveNext())
                    routines.Remove(r);
        }

        static void Hooks(List<Action> hooks)
        {
            foreach (var hook in hooks.ToList())
                if (hooks.Contains(hook)) hook();
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext()) routines.Add((owner, body));
        }

        /// <summary>Empties the world and the frame work, and sets Time back to its start.</summary>
        public static void Reset()
        {
            Object.live.Clear();
            fixedUpdate.Clear();
            update.Clear();
            routines.Clear();
            Time.Reset();
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// This is a plain field, so moving a parent leaves its children where they are, unlike
        /// Unity, where they follow.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public void Rotate(Vector3 eulers) => rotation *= Quaternion.Euler(eulers);

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public record struct Vector2(float x, float y);

    /// <summary>
    /// Equality is exact, field by field; Unity's == on Vector3 also counts vectors within about
    /// 1e-5 of each other as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public Vector3(float x, float y) : this(x, y, 0) { }
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

        /// <summary>Degrees about z, then x, then y, as Unity turns them.</summary>
        public static Quaternion Euler(Vector3 euler)
        {
            static Quaternion Axis(float degrees, float x, float y, float z)
            {
                var s = MathF.Sin(degrees * MathF.PI / 360);
                return new Quaternion(x * s, y * s, z * s, MathF.Cos(degrees * MathF.PI / 360));
            }
            return Axis(euler.y, 0, 1, 0) * Axis(euler.x, 1, 0, 0) * Axis(euler.z, 0, 0, 1);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static readonly Color white = new Color(1, 1, 1, 1);
        public static readonly Color cyan = new Color(0, 1, 1, 1);
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// max itself is never returned, since NextDouble is below 1; Unity's float Range includes
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        /// <summary>max is left out; min when the range is empty.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1;

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            // There is no cap, so RunFrame(1) gives deltaTime 1 here, where Unity clamps it to
            // maximumDeltaTime, a third of a second by default.
            deltaTime = seconds * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = frameCount = 0;
            timeScale = 1;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>The device the game runs on; the stand-in plays an Android one unless set.</summary>
        public static RuntimePlatform platform { get; set; }

        /// <summary>Where saves and PlayerPrefs live; the host and the tests may point it elsewhere.</summary>
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppDomain.CurrentDomain.FriendlyName);
    }

    /// <summary>Kept in a JSON file under Application.persistentDataPath, so a later launch reads it.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, int> Load() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out var value) ? value : defaultValue;

        /// <summary>
        /// Writes the file on each call; Unity keeps changes in memory until PlayerPrefs.Save or
        /// quitting.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            var all = Load();
            all[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
        }
    }

    /// <summary>Public fields (and UniRx's Value) by System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        /// <summary>Fields missing from the text keep their values.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using var doc = JsonDocument.Parse(json);
            foreach (var field in objectToOverwrite.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (doc.RootElement.TryGetProperty(field.Name, out var value))
                    field.SetValue(objectToOverwrite, value.Deserialize(field.FieldType, options));
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }
        /// <summary>The object collided with.</summary>
        public GameObject gameObject { get; }
    }

    public class Camera : Component
    {
        /// <summary>
        /// Gives the first active camera made; Unity returns the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.live.OfType<Camera>().FirstOrDefault(c => c.gameObject.active);
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name) => ids.TryGetValue(name, out var id) ? id : ids[name] = ids.Count + 1;
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public float GetFloat(string name) => floats.GetValueOrDefault(Shader.PropertyToID(name));
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public Color GetColor(string name) => colors.TryGetValue(Shader.PropertyToID(name), out var c) ? c : Color.white;
        public void SetColor(string name, Color value) => colors[Shader.PropertyToID(name)] = value;
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<int, float> floats = new Dictionary<int, float>();
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(int nameID) => floats.GetValueOrDefault(nameID);
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        Dictionary<int, float> block = new Dictionary<int, float>();
        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.floats = new Dictionary<int, float>(block);
        public void SetPropertyBlock(MaterialPropertyBlock properties) => block = new Dictionary<int, float>(properties.floats);
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: logs each clip it is asked to play.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public void Play() => Debug.Log($"AudioSource {name}: play {clip?.name} at volume {volume}{(loop ? ", looping" : "")}");
        public void PlayOneShot(AudioClip clip) => Debug.Log($"AudioSource {name}: one shot {clip?.name}");
    }

    public class Animator : Component { }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class WaitForSecondsRealtime
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        internal bool keepWaiting => Time.unscaledTime < until;
    }

    /// <summary>Done one frame after it is made.</summary>
    public class AsyncOperation
    {
        readonly int doneAt = Time.frameCount + 1;
        public bool isDone => Time.frameCount >= doneAt;
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.live.OfType<T>().ToArray();
        /// <summary>
        /// Unloads nothing; it only returns an operation that is done a frame later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>No scene files exist: a load logs the scene's name and is done a frame later.</summary>
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // No object is destroyed; Unity's load replaces the scene, destroying objects not kept
            // by DontDestroyOnLoad.
            Debug.Log("LoadSceneAsync " + sceneName);
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>The snapshot last transitioned to.</summary>
        public static AudioMixerSnapshot active { get; private set; }

        public void TransitionTo(float timeToReach)
        {
            Debug.Log($"AudioMixerSnapshot {name} in {timeToReach} s");
            active = this;
        }
    }
}

namespace UnityEngine.Playables
{
    public abstract class PlayableAsset : ScriptableObject { }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void RemoveListener(Action call) => listeners.Remove(call);
            public void Invoke() => listeners.ToList().ForEach(call => call());
        }
    }
}
