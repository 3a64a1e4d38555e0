// Stand-in for Unity's engine (UnityEngine): vectors, time, random numbers, sphere colliders and the ray
// cast against them, with only the members that the mod and the other stand-ins call.
using System.Collections.Generic;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    public static float Distance(Vector3 a, Vector3 b) => (float)System.Math.Sqrt(Dot(a - b, a - b));

    public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
}

public struct Quaternion
{
    public static Quaternion identity => default;
}

public static class Time
{
    /// <summary>Set by the host, as the frames would advance it.</summary>
    public static float time { get; set; }
}

public static class Mathf
{
    public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;
}

public static class Random
{
    private static readonly System.Random Source = new();

    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)Source.NextDouble() * (maxInclusive - minInclusive);
}

/// <summary>A sphere around its object's position; every live one is in the scene.</summary>
public class Collider : Component
{
    public float radius = 0.5f;

    private void Awake() => Physics.SceneColliders.Add(this);
}

public struct RaycastHit
{
    public Vector3 point { get; internal set; }

    public Collider collider { get; internal set; }
}

public static class Physics
{
    internal static readonly List<Collider> SceneColliders = new();

    /// <summary>Hits the nearest live collider in front of the origin; layers are not rebuilt.</summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = default;
        Vector3 unit = direction * (1f / (float)System.Math.Sqrt(Vector3.Dot(direction, direction)));
        float nearest = maxDistance;
        foreach (Collider collider in SceneColliders)
        {
            if (!collider)
            {
                continue;
            }
            Vector3 toCenter = collider.transform.position - origin;
            float along = Vector3.Dot(toCenter, unit);
            float halfChordSquared = collider.radius * collider.radius - (Vector3.Dot(toCenter, toCenter) - along * along);
            if (halfChordSquared < 0f)
            {
                continue;
            }
            float distance = along - (float)System.Math.Sqrt(halfChordSquared);
            if (distance >= 0f && distance <= nearest)
            {
                nearest = distance;
                hitInfo = new RaycastHit { point = origin + unit * distance, collider = collider };
            }
        }
        return hitInfo.collider;
    }
}

/// <summary>The art is not rebuilt: every asset asked for is a blank object of that name.</summary>
public sealed class AssetBundle : Object
{
    private readonly Dictionary<string, GameObject> m_assets = new();

    public static AssetBundle LoadFromStream(System.IO.Stream stream) => new();

    public T LoadAsset<T>(string name) where T : Object
    {
        if (!m_assets.TryGetValue(name, out GameObject asset))
        {
            m_assets[name] = asset = new GameObject(name);
        }
        return asset as T;
    }
}
