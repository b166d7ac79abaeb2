// Stand-in for the Unity engine: camera, physics, input, audio and art placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine;

// A perspective camera; screen points are in pixels, origin bottom left.
public class Camera : Behaviour
{
    public float fieldOfView = 60;
    /// <summary>
    /// The screen is fixed at 800 by 600 here, whereas in Unity these values follow the screen.
    /// </summary>
    public int pixelWidth = 800;
    public int pixelHeight = 600;

    /// <summary>
    /// This takes the first camera of any tag, disabled or not, whereas Unity takes the first
    /// enabled camera tagged MainCamera.
    /// </summary>
    public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(); } }

    float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }

    public Ray ScreenPointToRay(Vector3 pos)
    {
        float h = TanHalf;
        Vector3 dir = new Vector3((2 * pos.x / pixelWidth - 1) * h * pixelWidth / pixelHeight, (2 * pos.y / pixelHeight - 1) * h, 1);
        return new Ray(transform.position, (transform.rotation * dir).normalized);
    }

    public Vector3 ScreenToViewportPoint(Vector3 pos)
    {
        return new Vector3(pos.x / pixelWidth, pos.y / pixelHeight, pos.z);
    }

    // z is the depth in front of the camera.
    public Vector3 WorldToScreenPoint(Vector3 point)
    {
        N.Vector3 p = N.Vector3.Transform((point - transform.position).ToN(), N.Quaternion.Conjugate(transform.rotation.q));
        float h = TanHalf;
        return new Vector3((p.X / p.Z / h * pixelHeight / pixelWidth + 1) * pixelWidth / 2, (p.Y / p.Z / h + 1) * pixelHeight / 2, p.Z);
    }
}

public struct Ray
{
    public Vector3 origin;
    public Vector3 direction;

    public Ray(Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        this.direction = direction;
    }
}

public struct RaycastHit
{
    public Transform transform;
    public Vector3 point;
}

// A box of the given size around its transform's position.
public class Collider : Component
{
    public bool enabled = true;
    public Vector3 size = new Vector3(1, 1, 1);
}

public static class Physics
{
    // The nearest enabled collider on the ray.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo)
    {
        hitInfo = new RaycastHit();
        float nearest = float.MaxValue;
        N.Vector3 o = ray.origin.ToN();
        N.Vector3 inv = N.Vector3.One / ray.direction.ToN();
        foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled))
        {
            N.Vector3 t1 = ((c.transform.position - c.size * 0.5f).ToN() - o) * inv;
            N.Vector3 t2 = ((c.transform.position + c.size * 0.5f).ToN() - o) * inv;
            N.Vector3 lo = N.Vector3.Min(t1, t2);
            N.Vector3 hi = N.Vector3.Max(t1, t2);
            // Clamping near to 0 lets a ray that starts inside a box hit it at distance 0, whereas
            // Unity's raycast does not detect a collider around its origin.
            float near = Math.Max(0, Math.Max(lo.X, Math.Max(lo.Y, lo.Z)));
            if (near <= Math.Min(hi.X, Math.Min(hi.Y, hi.Z)) && near < nearest)
            {
                nearest = near;
                hitInfo.transform = c.transform;
                hitInfo.point = ray.origin + ray.direction * near;
            }
        }
        return hitInfo.transform != null;
    }
}

public static class Input
{
    public static Vector3 mousePosition;
    internal static HashSet<string> held = new HashSet<string>();
    internal static HashSet<string> wasHeld = new HashSet<string>();

    // For the host: presses or releases a button.
    public static void SetButton(string buttonName, bool down)
    {
        if (down)
        {
            held.Add(buttonName);
        }
        else
        {
            held.Remove(buttonName);
        }
    }

    public static bool GetButton(string buttonName)
    {
        return held.Contains(buttonName);
    }

    internal static bool GetButtonDown(string buttonName)
    {
        return held.Contains(buttonName) && !wasHeld.Contains(buttonName);
    }

    public static bool GetButtonUp(string buttonName)
    {
        return wasHeld.Contains(buttonName) && !held.Contains(buttonName);
    }
}

// Blank placeholder: a silent clip of the given length.
public class AudioClip : Object
{
    public float length;
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    float playedAt = float.NaN;

    public bool isPlaying { get { return clip != null && (loop ? !float.IsNaN(playedAt) : Time.time < playedAt + clip.length); } }

    public void Play()
    {
        playedAt = Time.time;
    }

    public void Stop()
    {
        playedAt = float.NaN;
    }
}

// Blank placeholders, known by name.
public class Material : Object
{
}

public class Sprite : Object
{
}

public class MeshRenderer : Component
{
    public Material material;
}
