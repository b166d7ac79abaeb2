// Stand-in for the Unity engine: vectors, rotations and math; System.Numerics does the work.
using System;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static implicit operator Vector3(Vector2 v)
    {
        return new Vector3(v.x, v.y, 0);
    }

    public static implicit operator Vector2(Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
    /// <summary>
    /// A zero vector gives NaN components here, while Unity returns a zero vector.
    /// </summary>
    public Vector3 normalized { get { return From(N.Vector3.Normalize(ToN())); } }

    public static float Distance(Vector3 a, Vector3 b)
    {
        return (a - b).ToN().Length();
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return From(a.ToN() + b.ToN()); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return From(a.ToN() - b.ToN()); }
    public static Vector3 operator -(Vector3 a) { return From(-a.ToN()); }
    public static Vector3 operator *(Vector3 a, float d) { return From(a.ToN() * d); }

    public override string ToString()
    {
        return $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    internal N.Vector3 ToN()
    {
        return new N.Vector3(x, y, z);
    }

    internal static Vector3 From(N.Vector3 v)
    {
        return new Vector3(v.X, v.Y, v.Z);
    }
}

public struct Quaternion
{
    internal N.Quaternion q;

    Quaternion(N.Quaternion q)
    {
        this.q = q;
    }

    public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

    // The rotation that turns forward (z) toward the given direction, keeping up above.
    public static Quaternion LookRotation(Vector3 forward)
    {
        N.Vector3 z = N.Vector3.Normalize(forward.ToN());
        // A direction straight up or down makes this cross product zero and the result NaN,
        // whereas Unity still returns a usable rotation.
        N.Vector3 x = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, z));
        N.Vector3 y = N.Vector3.Cross(z, x);
        return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(
            x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        return new Quaternion(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)));
    }

    public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
    {
        N.Vector3 a = N.Vector3.Normalize(fromDirection.ToN());
        N.Vector3 b = N.Vector3.Normalize(toDirection.ToN());
        N.Vector3 axis = N.Vector3.Cross(a, b);
        float w = 1 + N.Vector3.Dot(a, b);
        if (w < 1e-6f)
        {
            // Opposite directions: half a turn about any axis square to them.
            axis = N.Vector3.Cross(a, Math.Abs(a.X) < 0.9f ? N.Vector3.UnitX : N.Vector3.UnitY);
            w = 0;
        }
        return new Quaternion(N.Quaternion.Normalize(new N.Quaternion(axis, w)));
    }

    public static Vector3 operator *(Quaternion rotation, Vector3 point)
    {
        return Vector3.From(N.Vector3.Transform(point.ToN(), rotation.q));
    }
}

public static class Mathf
{
    public static float Lerp(float a, float b, float t)
    {
        return a + (b - a) * Math.Clamp(t, 0, 1);
    }
}

public static class Random
{
    static System.Random random = new System.Random();

    public static void InitState(int seed)
    {
        random = new System.Random(seed);
    }

    // max is excluded.
    public static int Range(int min, int max)
    {
        return random.Next(min, max);
    }
}
