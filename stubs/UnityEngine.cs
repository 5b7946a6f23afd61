// Stand-in for the Unity engine (UnityEngine and the namespaces the scripts import): GameObjects,
// components and a small player loop (Awake, OnEnable, Start, Update, LateUpdate, OnDisable and
// coroutines) driven by the host through Engine.Frame, plus logging, PlayerPrefs, Addressables text
// assets and UnityWebRequest over System.Net.Http. Printing to standard output stands in for drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.gameObject != null ? c.gameObject.name : _name; }
            set
            {
                if (this is Component c && c.gameObject != null)
                {
                    c.gameObject.name = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y) => ReferenceEquals(x, y) || (x is null || x.destroyed) && (y is null || y.destroyed);
        public static bool operator !=(Object x, Object y) => !(x == y);
        /// <summary>
        /// Equals is plain reference equality here, so a destroyed object's Equals(null) gives
        /// false. Unity's Equals follows the same destroyed-equals-null rule as ==.
        /// </summary>
        public override bool Equals(object obj) => ReferenceEquals(this, obj);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>
        /// Unlike Unity, the clone gets copies of the source's own components only: child objects
        /// are not cloned, and the copied Transform starts with no children. Each component is a
        /// shallow MemberwiseClone, so lists and other references that are not Objects stay shared
        /// with the original, where Unity copies serialized fields.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                throw new ArgumentException("Instantiate needs a GameObject or a Component", nameof(original));
            }
            var clone = new GameObject(source.name + "(Clone)", false);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { { source, clone } };
            foreach (Component component in source.components)
            {
                var copy = (Component)component.MemberwiseClone();
                map[component] = copy;
                clone.components.Add(copy);
            }
            foreach (Component copy in clone.components)
            {
                for (Type type = copy.GetType(); type != null; type = type.BaseType)
                {
                    var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    foreach (FieldInfo field in type.GetFields(flags))
                    {
                        object value = field.GetValue(copy);
                        if (value is Object && map.TryGetValue(value, out object counterpart))
                        {
                            field.SetValue(copy, counterpart);
                        }
                    }
                }
                copy.gameObject = clone;
                copy.destroyed = false;
                copy.awoken = false;
                copy.started = false;
                copy.startQueued = false;
                if (copy is Transform t)
                {
                    t.children = new List<Transform>();
                    t.parentTransform = null;
                    clone.transform = t;
                }
            }
            clone.transform.parent = parent;
            clone.activeSelf = source.activeSelf;
            if (clone.activeSelf)
            {
                clone.WakeComponents();
            }
            return (T)map[original];
        }

        /// <summary>
        /// Destruction happens at once here, while Unity defers it to the end of the frame.
        /// OnDestroy is never sent, and a destroyed component gets no OnDisable. A destroyed
        /// GameObject's children are only left behind and keep updating, whereas Unity destroys
        /// them too.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.SetActive(false);
                go.destroyed = true;
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
                go.transform.parent = null;
                Engine.objects.Remove(go);
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                Engine.StopCoroutines(component);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) => AddComponent<Transform>();

        internal GameObject(string name, bool active)
        {
            this.name = name;
            activeSelf = active;
            Engine.objects.Add(this);
        }

        public Transform transform { get; internal set; }
        public bool activeSelf { get; internal set; }

        /// <summary>
        /// Only this object's activeSelf changes. Child objects are not disabled or enabled with
        /// it, because Update and Start check only each object's own activeSelf, with no
        /// activeInHierarchy as in Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            if (value)
            {
                WakeComponents();
                return;
            }
            foreach (Component component in components.ToArray())
            {
                Engine.Send(component, "OnDisable");
                Engine.StopCoroutines(component);
            }
        }

        internal void WakeComponents()
        {
            foreach (Component component in components.ToArray())
            {
                if (!activeSelf) return;
                Engine.Wake(component);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException("Cannot add component of type " + type, nameof(type));
            }
            foreach (RequireComponentAttribute require in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
            {
                if (require.requiredComponent != null && GetComponent(require.requiredComponent) == null)
                {
                    AddComponent(require.requiredComponent);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is Transform t && transform == null)
            {
                transform = t;
            }
            if (activeSelf)
            {
                Engine.Wake(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component)) return component;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;
        internal bool startQueued;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.Stop();
            Engine.coroutines.Remove(routine);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Runs the innermost routine up to its next yield; a finished nested routine hands control
        // back to its parent at once.
        internal void Advance()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = top.Current;
                frame = Engine.frame;
                if (wait is WaitForSeconds seconds)
                {
                    resumeAt = Time.time + seconds.seconds;
                }
                return;
            }
            Stop();
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
            wait = null;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (wait)
            {
                case WaitForSeconds _:
                    return Time.time + 1e-4f >= resumeAt;
                case AsyncOperation operation:
                    return operation.isDone;
                case IAsyncHandle handle:
                    return handle.IsDone;
                case Coroutine other:
                    return other.done;
                default:
                    return frame < Engine.frame;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; protected internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(Convert.ToString(message));
        public static void LogFormat(string format, params object[] args) => Console.Out.WriteLine(Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Console.Out.WriteLine("Error: " + Format(format, args));

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine("Exception: " + exception.GetType().FullName + ": " + exception.Message);
        }

        private static string Format(string format, object[] args) => args == null || args.Length == 0 ? format : string.Format(format, args);
    }

    /// <summary>
    /// Values live in memory only and are lost when the process ends or Engine.Reset runs, whereas
    /// Unity's PlayerPrefs are saved to disk.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f);
        public static Color red => new Color(1f, 0f, 0f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color blue => new Color(0f, 0f, 1f);
        /// <summary>
        /// Components are compared exactly here. Unity's Color == goes through its Vector4
        /// comparison, which allows a tiny difference, so nearly equal colours can compare unequal
        /// in this stub.
        /// </summary>
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object obj) => obj is Color other && this == other;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, Android, IPhonePlayer, WindowsEditor, OSXEditor, LinuxEditor }

    public static class Application
    {
        /// <summary>
        /// Settable here, unlike Unity, where platform is read-only and reports the running player.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static void OpenURL(string url) => Console.Out.WriteLine("Application.OpenURL: " + url);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponentAttribute : Attribute
    {
        public RequireComponentAttribute(Type requiredComponent) => this.requiredComponent = requiredComponent;
        public Type requiredComponent { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute() { }
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    // The phone's side of the Java bridge: each call is printed.
    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args) => this.className = className;

        public void Call(string methodName, params object[] args)
        {
            Console.Out.WriteLine("Android: " + className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
        }

        /// <summary>
        /// No Java code runs; the call is only printed. The typed overload always returns the
        /// default of T (null, 0 or false), unlike Unity, which returns the Java method's result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default;
        }

        public void Dispose() { }
    }

    // Not a Unity class: the host's handle on the player loop.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static List<Component> pendingStarts = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Frame(float deltaTime = 0.1f)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<Component> starts = pendingStarts;
            pendingStarts = new List<Component>();
            foreach (Component component in starts)
            {
                component.startQueued = false;
                if (!component.destroyed && !component.started && component.gameObject.activeSelf)
                {
                    component.started = true;
                    Send(component, "Start");
                }
            }
            SendAll("Update");
            ResumeCoroutines(false);
            SendAll("LateUpdate");
            ResumeCoroutines(true);
        }

        public static void Frames(int count, float deltaTime = 0.1f)
        {
            for (int i = 0; i < count; i++)
            {
                Frame(deltaTime);
            }
        }

        // Unloads the scene: every object is destroyed (active ones get OnDisable), then the
        // preferences and the clock start afresh.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Object.Destroy(go);
            }
            objects.Clear();
            pendingStarts.Clear();
            coroutines.Clear();
            PlayerPrefs.DeleteAll();
            Time.time = 0f;
            Time.deltaTime = 0f;
            frame = 0;
        }

        public static T Find<T>() where T : Component
        {
            foreach (GameObject go in objects)
            {
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }

        internal static void Wake(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            if (!component.gameObject.activeSelf || component.destroyed) return;
            Send(component, "OnEnable");
            if (!component.started && !component.startQueued)
            {
                component.startQueued = true;
                pendingStarts.Add(component);
            }
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner == owner)
                {
                    coroutine.Stop();
                    coroutines.Remove(coroutine);
                }
            }
        }

        internal static void Send(Component component, string message)
        {
            MethodInfo method = FindMessage(component.GetType(), message);
            if (method == null) return;
            try
            {
                method.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out MethodInfo found)) return found;
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethod(message, flags, null, Type.EmptyTypes, null);
            }
            messages[(type, message)] = found;
            return found;
        }

        private static void SendAll(string message)
        {
            var snapshot = new List<Component>();
            foreach (GameObject go in objects)
            {
                snapshot.AddRange(go.components);
            }
            foreach (Component component in snapshot)
            {
                if (!component.destroyed && component.started && component.gameObject.activeSelf)
                {
                    Send(component, message);
                }
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && coroutine.Ready(endOfFrame))
                {
                    coroutine.Advance();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        private string _text;

        public string text
        {
            get { return _text; }
            set
            {
                _text = value;
                Console.Out.WriteLine("Text " + name + ": " + value);
            }
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    internal static class EventSystemsNamespace { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    // Lets the coroutine runner wait on a handle whatever its result type.
    public interface IAsyncHandle
    {
        bool IsDone { get; }
    }

    public struct AsyncOperationHandle<TObject> : IAsyncHandle
    {
        private readonly bool valid;

        public AsyncOperationHandle(TObject result, AsyncOperationStatus status)
        {
            valid = true;
            Result = result;
            Status = status;
        }

        public AsyncOperationStatus Status { get; }
        public TObject Result { get; }
        public bool IsDone => valid;
        public bool IsValid() => valid;
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        public SceneInstance(string sceneName) => SceneName = sceneName;
        public string SceneName { get; }
    }
}

namespace UnityEngine.AddressableAssets
{
    using UnityEngine.ResourceManagement.ResourceProviders;
    using UnityEngine.SceneManagement;

    public static class Addressables
    {
        /// <summary>
        /// Unlike Addressables, this finishes at once, and the handle is done from the moment it is
        /// built. It finds only TextAssets, read from an Addressables folder beside the program as
        /// key plus ".txt"; for key "levels" the file is Addressables/levels.txt. Any other type,
        /// or a missing file, gives a Failed handle with a default Result.
        /// </summary>
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Addressables", key + ".txt");
            if (typeof(TObject) == typeof(TextAsset) && File.Exists(path))
            {
                var asset = new TextAsset(File.ReadAllText(path));
                return new AsyncOperationHandle<TObject>((TObject)(object)asset, AsyncOperationStatus.Succeeded);
            }
            return new AsyncOperationHandle<TObject>(default, AsyncOperationStatus.Failed);
        }

        /// <summary>
        /// Release does nothing here; Addressables would drop the handle's reference count and may
        /// unload the asset.
        /// </summary>
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle) { }

        /// <summary>
        /// No scene is loaded, and the handle always succeeds at once with the key as the scene
        /// name. The load mode appears only in the printed line, and the activation flag and
        /// priority are ignored.
        /// </summary>
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100)
        {
            Console.Out.WriteLine("Addressables.LoadSceneAsync: " + key + " (" + loadMode + ")");
            return new AsyncOperationHandle<SceneInstance>(new SceneInstance(Convert.ToString(key)), AsyncOperationStatus.Succeeded);
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request shares this client, with a fixed 10-second timeout and no proxy, whereas a
        /// UnityWebRequest has no timeout unless its timeout is set.
        /// </summary>
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false })
        {
            Timeout = TimeSpan.FromSeconds(10)
        };

        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }

        public void SetRequestHeader(string name, string value) => headers.Add(new KeyValuePair<string, string>(name, value));

        // Sends the request at once (synchronously); the returned operation is already done.
        // With WEB_BASE set, the request goes to WEB_BASE + the url's path and query.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string target = url;
            string webBase = Environment.GetEnvironmentVariable("WEB_BASE");
            if (!string.IsNullOrEmpty(webBase))
            {
                target = webBase.TrimEnd('/') + PathAndQuery(url);
            }
            try
            {
                using var message = new HttpRequestMessage(new HttpMethod(method), target);
                if (uploadHandler?.data != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data);
                }
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    {
                        message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using HttpResponseMessage response = client.Send(message);
                var body = new MemoryStream();
                response.Content.ReadAsStream().CopyTo(body);
                responseCode = (long)response.StatusCode;
                isHttpError = responseCode >= 400;
                error = isHttpError ? "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase : null;
                if (downloadHandler != null)
                {
                    downloadHandler.data = body.ToArray();
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                responseCode = 0;
                error = e.Message;
            }
            Console.Out.WriteLine("HTTP " + method + " " + url + " -> " + (isNetworkError ? "network error" : responseCode.ToString()));
            return new UnityWebRequestAsyncOperation();
        }

        private static string PathAndQuery(string url)
        {
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            int start = url.IndexOfAny(new[] { '/', '?' }, scheme < 0 ? 0 : scheme + 3);
            if (start < 0) return "/";
            string rest = url.Substring(start);
            return rest.StartsWith("?") ? "/" + rest : rest;
        }

        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
            isDone = true;
        }
    }

    public abstract class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public virtual string text => data == null ? null : System.Text.Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public abstract class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }
}
