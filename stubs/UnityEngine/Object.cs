// Stand-in for Unity's engine (UnityEngine), the host program, which is not rebuilt: objects, components
// and their Awake, with only the members that the mod and the other stand-ins call. There is no game loop.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    private bool m_destroyed;

    public string name { get; set; }

    /// <summary>A destroyed object counts as null, as in Unity.</summary>
    public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.m_destroyed;

    public static bool operator ==(Object a, Object b)
    {
        bool aLive = a, bLive = b;
        return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    public override bool Equals(object other) => other is Object obj && this == obj;

    public override int GetHashCode() => base.GetHashCode();

    /// <summary>
    /// Marks the object, and a game object's components, as destroyed at once, so a truth test
    /// later in the same call already fails; Unity waits until the end of the current frame before
    /// destroying.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject gameObject)
        {
            foreach (Component component in gameObject.m_components)
            {
                component.m_destroyed = true;
            }
        }
        if (!ReferenceEquals(obj, null))
        {
            obj.m_destroyed = true;
        }
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> m_components = new();
    private bool m_active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public Transform transform { get; }

    /// <summary>Runs the component's Awake now, or at activation when the object is inactive.</summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new() { gameObject = this };
        m_components.Add(component);
        if (m_active)
        {
            component.RunAwake();
        }
        return component;
    }

    public T GetComponent<T>() where T : Component
    {
        foreach (Component component in m_components)
        {
            if (component is T found && component)
            {
                return found;
            }
        }
        return null;
    }

    public void SetActive(bool value)
    {
        bool activating = value && !m_active;
        m_active = value;
        if (activating)
        {
            foreach (Component component in m_components.ToArray())
            {
                component.RunAwake();
            }
        }
    }
}

public class Component : Object
{
    private bool m_awoken;

    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    public T GetComponentInParent<T>() where T : Component
    {
        for (Transform current = transform; current; current = current.parent)
        {
            T found = current.GetComponent<T>();
            if (found)
            {
                return found;
            }
        }
        return null;
    }

    internal void RunAwake()
    {
        if (m_awoken)
        {
            return;
        }
        m_awoken = true;
        for (System.Type type = GetType(); type != null; type = type.BaseType)
        {
            MethodInfo awake = type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (awake != null)
            {
                awake.Invoke(this, null);
                return;
            }
        }
    }
}

public sealed class Transform : Component
{
    /// <summary>
    /// A plain stored value: moving a parent here moves none of its children, unlike Unity, where a
    /// child's world position follows its parent.
    /// </summary>
    public Vector3 position { get; set; }

    public Vector3 forward { get; set; } = new(0f, 0f, 1f);

    public Transform parent { get; set; }
}

public class MonoBehaviour : Component
{
    /// <summary>The repeating invokes scheduled and not cancelled; nothing runs them.</summary>
    public readonly List<(string Method, float Delay, float Rate)> Invokes = new();

    public void InvokeRepeating(string methodName, float time, float repeatRate) => Invokes.Add((methodName, time, repeatRate));

    public void CancelInvoke(string methodName) => Invokes.RemoveAll(invoke => invoke.Method == methodName);
}
