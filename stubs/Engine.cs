// Stand-in for the Unity engine: objects, components, the player loop and the host's members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Only a null reference is false here, whereas in Unity a destroyed object is false as well.
    /// </summary>
    public static implicit operator bool(Object o)
    {
        return !ReferenceEquals(o, null);
    }

    public static T[] FindObjectsOfType<T>()
    {
        return Engine.objects.SelectMany(o => o.components).OfType<T>().ToArray();
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new List<Component>();

    // The object joins the open scene.
    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T();
        c.name = name;
        c.gameObject = this;
        components.Add(c);
        if (c is Transform t)
        {
            // A RectTransform takes the place of the plain one.
            components.Remove(transform);
            transform = t;
        }
        if (c is MonoBehaviour b)
        {
            // Awake waits for the next Engine.Frame here, whereas Unity calls it inside
            // AddComponent, so fields set right after this call are already in place.
            Engine.behaviours.Add(b);
        }
        return c;
    }

    public T GetComponent<T>()
    {
        return components.OfType<T>().FirstOrDefault();
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform { get { return gameObject.transform; } }

    public T GetComponent<T>()
    {
        return gameObject.GetComponent<T>();
    }

    public bool CompareTag(string tag)
    {
        // A tag that is not defined simply gives false here, unlike Unity, which throws.
        return gameObject.tag == tag;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken;
    internal bool started;

    public void Invoke(string methodName, float time)
    {
        Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public void StartCoroutine(string methodName)
    {
        Engine.Step((IEnumerator)Engine.Call(this, methodName));
    }
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    /// <summary>
    /// This is a plain field, not tied to rotation as it is in Unity.
    /// </summary>
    public Vector3 eulerAngles;
}

// Screen-space UI: its corners in screen pixels, origin bottom left.
public class RectTransform : Transform
{
    public Vector2 offsetMin;
    public Vector2 offsetMax;
}

public static class Time
{
    public static float time;
    public static float deltaTime;
}

// The player loop; the host steps it one frame a call.
public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    internal static List<(MonoBehaviour b, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
    static List<(IEnumerator routine, float at)> waiting = new List<(IEnumerator, float)>();
    static List<IEnumerator> endOfFrame = new List<IEnumerator>();
    static RectTransform pointed;
    static double clock;

    // Drops the open scene with its pending invokes and coroutines.
    internal static void Clear()
    {
        objects.Clear();
        behaviours.Clear();
        invokes.Clear();
        waiting.Clear();
        endOfFrame.Clear();
        pointed = null;
    }

    public static void Frame(float deltaTime)
    {
        clock += deltaTime;
        Time.time = (float)clock;
        Time.deltaTime = deltaTime;
        MonoBehaviour[] all = behaviours.ToArray();
        foreach (MonoBehaviour b in all.Where(b => !b.awoken))
        {
            b.awoken = true;
            Call(b, "Awake");
        }
        // Start runs on disabled behaviours too here, whereas Unity waits until the script is
        // enabled.
        foreach (MonoBehaviour b in all.Where(b => !b.started))
        {
            b.started = true;
            Call(b, "Start");
        }
        Pointer();
        CallAll(all, "Update");
        foreach (var i in invokes.ToArray().Where(i => i.at <= Time.time))
        {
            invokes.Remove(i);
            Call(i.b, i.method);
        }
        foreach (var w in waiting.ToArray().Where(w => w.at <= Time.time))
        {
            waiting.Remove(w);
            Step(w.routine);
        }
        CallAll(all, "LateUpdate");
        IEnumerator[] ends = endOfFrame.ToArray();
        endOfFrame.Clear();
        foreach (IEnumerator routine in ends)
        {
            Step(routine);
        }
        Input.wasHeld = new HashSet<string>(Input.held);
    }

    static void Pointer()
    {
        Vector3 m = Input.mousePosition;
        RectTransform under = objects.Select(o => o.transform).OfType<RectTransform>().LastOrDefault(r =>
            m.x >= r.offsetMin.x && m.x < r.offsetMax.x && m.y >= r.offsetMin.y && m.y < r.offsetMax.y);
        if (under != pointed)
        {
            pointed = under;
            foreach (IPointerEnterHandler h in under ? under.gameObject.components.OfType<IPointerEnterHandler>() : [])
            {
                h.OnPointerEnter(new PointerEventData());
            }
        }
        RaycastHit hit;
        if (Input.GetButtonDown("Fire1") && Physics.Raycast(Camera.main.ScreenPointToRay(m), out hit))
        {
            CallAll(hit.transform.gameObject.components.OfType<MonoBehaviour>().ToArray(), "OnMouseDown");
        }
    }

    static void CallAll(MonoBehaviour[] all, string method)
    {
        foreach (MonoBehaviour b in all.Where(b => b.enabled))
        {
            Call(b, method);
        }
    }

    // Magic methods are found by name, private ones too.
    internal static object Call(MonoBehaviour b, string method)
    {
        MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
        return m == null ? null : m.Invoke(b, null);
    }

    // Runs a coroutine to its next yield and queues it to resume.
    internal static void Step(IEnumerator routine)
    {
        if (!routine.MoveNext())
        {
            return;
        }
        if (routine.Current is WaitForSeconds w)
        {
            waiting.Add((routine, Time.time + w.seconds));
        }
        else
        {
            // Any other yield, null included, resumes after LateUpdate of this frame. In Unity
            // only WaitForEndOfFrame does that, and null waits for the next frame.
            endOfFrame.Add(routine);
        }
    }
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public class WaitForEndOfFrame
{
}

public class TooltipAttribute : Attribute
{
    public TooltipAttribute(string tooltip)
    {
    }
}

public class HideInInspector : Attribute
{
}
