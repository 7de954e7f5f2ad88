// Helpers that build the project's objects the way the engine's scene and prefab files would:
// new objects with components, serialized fields set by name, empty references filled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Build
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static GameObject Obj(string name, UnityEngine.Object parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent is GameObject ? ((GameObject)parent).transform : ((Component)parent).transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(string name, UnityEngine.Object parent = null, float x = 0, float y = 0) where T : Component
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    public static GameObject Sprite(string name, UnityEngine.Object parent = null, float x = 0, float y = 0)
    {
        return Add<tk2dSprite>(name, parent, x, y).gameObject;
    }

    public static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static FieldInfo Field(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Fields);
            if (f != null) return f;
        }
        throw new ArgumentException(type.Name + " has no field " + name);
    }

    /// <summary>Sets a field (serialized or not) by name; returns the target for chaining.</summary>
    public static T Set<T>(T target, string name, object value)
    {
        Field(target.GetType(), name).SetValue(target, value);
        return target;
    }

    public static object Get(object target, string name) { return Field(target.GetType(), name).GetValue(target); }

    /// <summary>
    /// Fills each empty serialized reference of the component (and of its serializable parts) with
    /// a new child object: a blank sprite for a GameObject, the component itself for a component.
    /// </summary>
    public static T Fill<T>(T component, params string[] skip) where T : Component
    {
        FillObject(component, component, 2, skip);
        return component;
    }

    static void FillObject(object target, Component owner, int depth, string[] skip)
    {
        for (Type t = target.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly && t != typeof(object); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || skip.Contains(f.Name)) continue;
                object value = f.GetValue(target);
                Type ft = f.FieldType;
                string name = f.Name.TrimStart('_');
                if (value == null && ft == typeof(GameObject)) f.SetValue(target, Sprite(name, owner));
                else if (value == null && ft == typeof(Transform)) f.SetValue(target, Obj(name, owner).transform);
                else if (value == null && typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                {
                    Type add = ft == typeof(Renderer) ? typeof(MeshRenderer) : ft;
                    Component c = Obj(name, owner).AddComponent(add);
                    if (depth > 0 && add.Assembly != typeof(GameObject).Assembly) FillObject(c, c, depth - 1, skip);
                    f.SetValue(target, c);
                }
                else if (value != null && ft.IsClass && ft.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(ft)
                    && ft.Assembly != typeof(GameObject).Assembly && !ft.IsArray && !(value is System.Collections.IList) && ft != typeof(string))
                    FillObject(value, owner, depth, skip);
            }
    }

    public static GameObject[] Children(UnityEngine.Object parent, string prefix, int count, bool active = true)
    {
        return Enumerable.Range(1, count).Select(i =>
        {
            GameObject go = Sprite(prefix + i, parent);
            go.SetActive(active);
            return go;
        }).ToArray();
    }

    public static GameObject Asset(string path) { return (GameObject)Resources.Load(path); }

    static readonly List<KeyValuePair<string, Behaviour>> buttons = new List<KeyValuePair<string, Behaviour>>();

    /// <summary>Notes that the button sends the message ("method argument"), as the kit's settings in a scene file would.</summary>
    public static T Button<T>(T button, string message) where T : Behaviour
    {
        buttons.Add(new KeyValuePair<string, Behaviour>(message, button));
        return button;
    }

    /// <summary>The button on screen that sends the message, a disabled one first; null if none.</summary>
    public static Behaviour OnScreenButton(string message)
    {
        List<GameObject> scene = Engine.SceneObjects().ToList();
        buttons.RemoveAll(b => !scene.Contains(b.Value.gameObject));
        return buttons.Where(b => b.Key == message && b.Value.gameObject.activeInHierarchy).Select(b => b.Value).OrderBy(b => b.enabled).FirstOrDefault();
    }
}
