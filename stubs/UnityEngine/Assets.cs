// Stand-in for Unity's assets and Resources: prefabs read from text files (one component class a line, or
// "Child/Path: TypeA TypeB"), TextAssets from .json/.txt files, blank art (Sprite, Texture2D, Material...) and the
// Animator (one looping clip that calls its animation event).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (sLoaded.TryGetValue(key, out var found) && found != null) return found;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;
            if (type == typeof(GameObject))
            {
                if (File.Exists(file + ".prefab")) asset = LoadPrefab(file + ".prefab", Path.GetFileName(path));
            }
            else if (type == typeof(TextAsset))
            {
                string text = File.Exists(file + ".json") ? file + ".json" : File.Exists(file + ".txt") ? file + ".txt" : null;
                if (text != null) asset = new TextAsset(File.ReadAllBytes(text));
            }
            else if (!type.IsAbstract && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
                asset = (Object)Activator.CreateInstance(type, true);
            // A miss logs a warning here, while Unity's Resources.Load returns null without
            // logging.
            if (asset == null) { Debug.LogWarning("Resources.Load: nothing at '" + path + "' (" + type.Name + ")"); return null; }
            asset.name = Path.GetFileName(path);
            return sLoaded[key] = asset;
        }

        static GameObject LoadPrefab(string file, string name)
        {
            var root = new GameObject(name, true);
            var values = new List<string>();
            foreach (var raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.Contains(" = ")) { values.Add(line); continue; }
                GameObject target = root;
                int colon = line.IndexOf(':');
                if (colon >= 0)
                {
                    target = MakePath(root.transform, line.Substring(0, colon).Trim()).gameObject;
                    line = line.Substring(colon + 1);
                }
                foreach (var typeName in line.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var type = FindType(typeName);
                    if (type == null) Debug.LogWarning("Prefab " + file + ": no component class " + typeName);
                    else if (target.FindComponent(type) == null) target.AddComponent(type);
                }
            }
            foreach (var line in values) SetValue(root, file, line);
            return root;
        }

        /// <summary>A line "[Child/Path: ]Type.field = JSON" sets a serialized field of the prefab's content; a string
        /// given for a GameObject or Component is a child path under the prefab's root, null leaves the reference empty.</summary>
        static void SetValue(GameObject root, string file, string line)
        {
            int eq = line.IndexOf(" = ");
            string left = line.Substring(0, eq);
            GameObject target = root;
            int colon = left.IndexOf(':');
            if (colon >= 0)
            {
                target = MakePath(root.transform, left.Substring(0, colon).Trim()).gameObject;
                left = left.Substring(colon + 1).Trim();
            }
            int dot = left.LastIndexOf('.');
            var type = FindType(left.Substring(0, dot));
            var component = type == null ? null : target.FindComponent(type) ?? target.AddComponent(type);
            var field = type?.GetField(left.Substring(dot + 1), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            var prop = field == null ? type?.GetProperty(left.Substring(dot + 1)) : null;
            if (field == null && prop?.CanWrite != true) { Debug.LogWarning("Prefab " + file + ": no field " + left); return; }
            var settings = new Newtonsoft.Json.JsonSerializerSettings { Converters = { new ReferenceConverter(root) } };
            var value = Newtonsoft.Json.JsonConvert.DeserializeObject(line.Substring(eq + 3), field?.FieldType ?? prop.PropertyType, settings);
            if (field != null)
            {
                // The blank placeholder that stood for the field gives way to the prefab's own child, or to null ("= null").
                var placeholder = (field.GetValue(component) as Component)?.gameObject ?? field.GetValue(component) as GameObject;
                var now = (value as Component)?.gameObject ?? value as GameObject;
                if (placeholder != null && placeholder != now && placeholder.name == field.Name && placeholder.transform.parent == component.transform)
                    Object.DestroyImmediate(placeholder);
                field.SetValue(component, value);
            }
            else prop.SetValue(component, value);
        }

        /// <summary>Reads a reference to the prefab's content: a path to a child (made when missing), or blank art.</summary>
        class ReferenceConverter : Newtonsoft.Json.JsonConverter
        {
            readonly GameObject mRoot;
            public ReferenceConverter(GameObject root) { mRoot = root; }
            public override bool CanConvert(Type type) => typeof(Object).IsAssignableFrom(type);
            public override bool CanWrite => false;
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer) { }
            public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type type, object existing, Newtonsoft.Json.JsonSerializer serializer)
            {
                string path = reader.Value as string;
                if (!typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
                    return type.IsAbstract ? null : Activator.CreateInstance(type, true);
                if (path == null) return null;
                var go = MakePath(mRoot.transform, path).gameObject;
                if (type == typeof(GameObject)) return go;
                return go.FindComponent(type) ?? go.AddComponent(type);
            }
        }

        static Transform MakePath(Transform t, string path)
        {
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                var next = t.FindExisting(part);
                if (next == null)
                {
                    var go = new GameObject(part);
                    go.transform.SetParentCore(t, false);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }

        internal static Type FindType(string name)
        {
            if (sTypes.TryGetValue(name, out var type)) return type;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var t in types)
                    if (t != null && typeof(Component).IsAssignableFrom(t) && (t.Name == name || t.FullName == name)) { type = t; break; }
                if (type != null) break;
            }
            return sTypes[name] = type;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] mBytes;
        internal TextAsset(byte[] bytes) { mBytes = bytes; }
        public string text => Encoding.UTF8.GetString(mBytes).TrimStart('\uFEFF');
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() : this(8, 8) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot is ignored and kept nowhere in this stub, unlike Unity, where it sets the
        /// sprite's pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> mProps = new Dictionary<string, object>();
        internal Material() { }
        public Material(Material source) { mProps = new Dictionary<string, object>(source.mProps); name = source.name; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string prop) => mProps.TryGetValue(prop, out var v) ? (Color)v : Color.white;
        public void SetColor(string prop, Color value) => mProps[prop] = value;
        public Vector4 GetVector(string prop) => mProps.TryGetValue(prop, out var v) ? (Vector4)v : default;
        public void SetVector(string prop, Vector4 value) => mProps[prop] = value;
    }

    public class Mesh : Object
    {
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which fills this mesh from the given instances.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) { }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class Renderer : Component
    {
        Material[] mMaterials = { new Material() };
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get => mMaterials.Length > 0 ? mMaterials[0] : null; set => mMaterials = new[] { value }; }
        /// <summary>
        /// Gives the shared material itself in this stub, unlike Unity, where reading material
        /// makes a per-renderer copy of it.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public Material[] sharedMaterials { get => (Material[])mMaterials.Clone(); set => mMaterials = (Material[])value.Clone(); }
        /// <summary>
        /// Gives the shared materials here, while Unity makes a per-renderer copy of each one on
        /// read.
        /// </summary>
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
    }

    public class MeshRenderer : Renderer
    {
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
    }

    public class TrailRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh { get; set; } public Mesh sharedMesh { get => mesh; set => mesh = value; } }

    public class AnimationClip : Object { public float length { get; set; } }
    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; set; } = new AnimationClip[0]; }

    /// <summary>Plays one clip in a loop at <see cref="speed"/>; each loop, at eventTime, calls eventFunction on the
    /// components of its GameObject (an animation event). The clip is given by the prefab's field lines.</summary>
    public class Animator : Behaviour
    {
        static readonly List<Animator> sAll = new List<Animator>();
        readonly Dictionary<int, int> mInts = new Dictionary<int, int>();
        internal float clipLength = 1f, eventTime;
        internal string eventFunction;
        double mPlayed;
        static Animator() => Engine.Ticking += () => { sAll.RemoveAll(a => a.mDestroyed); foreach (var a in sAll.ToArray()) a.Tick(); };
        public Animator() { sAll.Add(this); }

        void Tick()
        {
            if (string.IsNullOrEmpty(eventFunction) || !mEnabled || !gameObject.IsLive) return;
            double from = mPlayed;
            mPlayed += Time.deltaTime * speed;
            for (var n = Math.Floor((mPlayed - eventTime) / clipLength) - Math.Floor((from - eventTime) / clipLength); n > 0; n--)
                foreach (var c in gameObject.mComponents.ToArray())
                    if (c is MonoBehaviour mb && !mb.mDestroyed) Life.Call(mb, eventFunction);
        }

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
        /// <summary>
        /// Gives the .NET string hash rather than Unity's own hash, so ids differ from Unity's.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        /// <summary>
        /// Play and SetTrigger change nothing in this stub, unlike Unity, where they drive the
        /// animator's state machine.
        /// </summary>
        public void Play(string stateName) { }
        public void SetTrigger(string name) { }
        public int GetInteger(int id) => mInts.TryGetValue(id, out var v) ? v : 0;
        public void SetInteger(int id, int value) => mInts[id] = value;
    }

    public class ParticleSystem : Component { }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }
    public class Rigidbody2D : Component { public RigidbodyConstraints2D constraints { get; set; } }

    public enum LightShadowResolution { FromQualitySettings = -1, Low, Medium, High, VeryHigh }
    public class Light : Behaviour { public LightShadowResolution shadowResolution { get; set; } }

    public struct LayerMask
    {
        /// <summary>
        /// Only UI and Default are known here, so other names give -1, built-in layers such as
        /// Water included. Unity gives their layer index.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "UI" ? 5 : layerName == "Default" ? 0 : -1;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;

        public static Camera main
        {
            get
            {
                Camera named = null;
                // Falls back to an enabled camera named Main Camera when none is tagged
                // MainCamera, which Unity does not do.
                foreach (var cam in Object.FindObjectsOfType<Camera>())
                    if (cam.enabled && cam.gameObject.tag == "MainCamera") return cam;
                    else if (cam.enabled && cam.gameObject.name == "Main Camera") named ??= cam;
                return named;
            }
        }

        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        /// <summary>
        /// Always projects as an orthographic camera centred on the screen and ignores fieldOfView,
        /// unlike Unity, which uses the camera's own projection.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + transform.rotation * new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel, (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }

    public enum RenderingPath { UsePlayerSettings = -1, VertexLit, Forward, DeferredLighting, DeferredShading }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
