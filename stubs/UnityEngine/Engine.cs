// Stand-in for the engine's player loop: scenes, assets, messages, frames, coroutines, deferred
// destroys and prefab cloning. The host drives it (RegisterScene, RegisterAsset, LoadScene, Step).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeTime;
        internal int resumeFrame;
    }

    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static bool buildingAsset, loadingScene;
        static readonly Dictionary<string, Func<Object>> assetBuilders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static float fixedTime;
        static HashSet<long> contacts = new HashSet<long>();

        /// <summary>Exceptions thrown by the game's messages; the loop logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static string SceneName { get; private set; }

        public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }
        /// <summary>An asset built on its first load, outside the scene: it gets no messages.</summary>
        public static void RegisterAsset(string path, Func<Object> build) { assetBuilders[path] = build; }
        public static void LoadScene(string name) { pendingScene = name; }

        /// <summary>Forgets every object, asset, setting and input, for a fresh start.</summary>
        public static void Reset()
        {
            objects.Clear(); coroutines.Clear(); pendingDestroys.Clear(); assets.Clear(); contacts.Clear();
            assetBuilders.Clear(); sceneBuilders.Clear(); Errors.Clear();
            pendingScene = null; SceneName = null; fixedTime = 0;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reset();
        }

        internal static Object LoadAsset(string path)
        {
            Object asset;
            if (assets.TryGetValue(path, out asset)) return asset;
            Func<Object> build;
            if (!assetBuilders.TryGetValue(path, out build)) return null;
            bool was = buildingAsset;
            buildingAsset = true;
            try { asset = build(); }
            finally { buildingAsset = was; }
            assets[path] = asset;
            return asset;
        }

        public static IEnumerable<GameObject> SceneObjects() { return objects.Where(go => !go.isAsset && !go.destroyed).ToList(); }
        public static IEnumerable<GameObject> Roots() { return SceneObjects().Where(go => go.transform.parent == null); }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return methods[key] = m;
        }

        internal static void Send(Component c, string name, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null || c.destroyed) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { LogError(e.InnerException); }
        }

        internal static void LogError(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !loadingScene && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake", null); }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable", null);
        }

        internal static void Activate(GameObject go)
        {
            if (loadingScene || go.isAsset) return;
            foreach (GameObject g in Subtree(go).ToList())
                if (g.activeInHierarchy)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
        }

        internal static void Deactivate(GameObject go)
        {
            if (loadingScene || go.isAsset) return;
            foreach (GameObject g in Subtree(go).ToList())
                if (g.activeInHierarchy)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                        if (mb.awoken && mb.enabled) Send(mb, "OnDisable", null);
        }

        /// <summary>
        /// A Transform, or any Object that is neither a GameObject nor a Component, is only flagged
        /// destroyed and its GameObject stays in place; Unity refuses to destroy a Transform and
        /// logs an error.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                foreach (GameObject g in Subtree(go).Reverse().ToList())
                {
                    bool live = g.activeInHierarchy && !g.isAsset;
                    foreach (Component c in g.components.ToList()) DestroyComponent(c, live);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            }
            else if (comp != null && !(comp is Transform))
            {
                DestroyComponent(comp, comp.gameObject.activeInHierarchy && !comp.gameObject.isAsset);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool live)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.awoken && live)
            {
                if (mb.enabled) Send(mb, "OnDisable", null);
                Send(mb, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            if (Advance(co)) coroutines.Add(co);
            return co;
        }

        static bool Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogError(e); return false; }
            if (!more) return false;
            // Only WaitForSeconds changes the wait. Any other yielded value, a Coroutine included,
            // simply resumes on the next frame, whereas Unity holds a routine that yields a
            // Coroutine until that routine ends.
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            co.resumeFrame = Time.frameCount + 1;
            co.resumeTime = Time.time + (wait == null ? 0 : wait.seconds);
            return true;
        }

        // ---- cloning ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasAsset = buildingAsset;
            buildingAsset = false;
            GameObject clone;
            try { clone = CloneTree(source, null, map); }
            finally { buildingAsset = wasAsset; }
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            clone.name = source.name + "(Clone)";
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.localRotation = rotation.Value;
            if (clone.activeInHierarchy) Activate(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.isAsset = false;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
            bool was = loadingScene;
            loadingScene = true;
            try
            {
                foreach (Component c in source.components.Skip(1))
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType());
                    copy.owner = go;
                    go.components.Add(copy);
                    map[c] = copy;
                }
                foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            }
            finally { loadingScene = was; }
            if (!source.activeSelf) { bool l = loadingScene; loadingScene = true; go.SetActive(false); loadingScene = l; }
            return go;
        }

        static bool IsStub(Type t) { return t.Assembly == typeof(Engine).Assembly; }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!IsStub(t) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!IsStub(t) && !Serializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), f.GetValue(to), map));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && IsStub(t)) || (t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t));
        }

        static object CopyValue(object value, object existing, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object o = value as Object;
            if (o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : value; }
            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string)) return value;
            if (t.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), null, map), i);
                return dst;
            }
            if (value is IList)
            {
                IList dst = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) dst.Add(CopyValue(item, null, map));
                return dst;
            }
            if (!t.IsSerializable) return existing;
            object copy = existing ?? Activator.CreateInstance(t, true);
            CopyFields(value, copy, t, map);
            return copy;
        }

        // ---- frames ----

        static void ForEachBehaviour(string message)
        {
            foreach (GameObject go in SceneObjects())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed && mb.awoken && mb.enabled && go.activeInHierarchy)
                    {
                        if (!mb.started) { mb.started = true; Send(mb, "Start", null); }
                        if (message != null && !mb.destroyed && mb.enabled && go.activeInHierarchy) Send(mb, message, null);
                    }
        }

        /// <summary>One frame: fixed steps, Update, coroutines, LateUpdate, destroys, scene load.</summary>
        public static void Step()
        {
            Time.frameCount++;
            // Each frame lasts exactly 1/30 s of scaled time whatever real time passed, while
            // Unity measures every frame. At timeScale 1, deltaTime is about 0.0333; at timeScale
            // 0, time stands still and no fixed steps run.
            Time.deltaTime = Time.smoothDeltaTime = Time.timeScale / 30f;
            Time.time += Time.deltaTime;
            ForEachBehaviour(null);
            if (Time.timeScale > 0)
            {
                fixedTime += Time.deltaTime;
                while (fixedTime >= Time.fixedDeltaTime)
                {
                    fixedTime -= Time.fixedDeltaTime;
                    ForEachBehaviour("FixedUpdate");
                    Physics.Step(ref contacts);
                }
            }
            ForEachBehaviour("Update");
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (Time.frameCount < co.resumeFrame || Time.time < co.resumeTime) continue;
                if (!Advance(co)) coroutines.Remove(co);
            }
            ForEachBehaviour("LateUpdate");
            foreach (KeyValuePair<Object, float> d in pendingDestroys.ToList())
                if (d.Value <= Time.time) { pendingDestroys.Remove(d); DestroyNow(d.Key); }
            Input.EndFrame();
            if (pendingScene != null) LoadPendingScene();
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject root in Roots().Where(r => !r.keepOnLoad).ToList()) DestroyNow(root);
            pendingDestroys.RemoveAll(d => d.Key.destroyed);
            SceneName = name;
            Action build;
            // When asked for a scene it cannot load, Unity logs an error and keeps the current
            // scene. Here, by this point the current roots are already destroyed and SceneName
            // already holds the missing name.
            if (!sceneBuilders.TryGetValue(name, out build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
            List<GameObject> before = SceneObjects().ToList();
            loadingScene = true;
            try { build(); }
            finally { loadingScene = false; }
            foreach (GameObject go in SceneObjects().Except(before).ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
        }
    }
}
