// Stand-in for the game's network objects and registries (the game is the host program and is not
// rebuilt): one local client that owns what it makes, with the time set by the host.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class ZDO
{
    private readonly Dictionary<int, bool> m_bools = new();
    private readonly Dictionary<int, long> m_longs = new();
    /// <summary>
    /// Every ZDO here counts as owned by the local client, whereas the game decides ownership from
    /// the owner's peer id.
    /// </summary>
    public bool m_owner = true;

    public bool GetBool(int hash, bool defaultValue = false) => m_bools.TryGetValue(hash, out bool value) ? value : defaultValue;

    public long GetLong(int hash, long defaultValue = 0L) => m_longs.TryGetValue(hash, out long value) ? value : defaultValue;

    public void Set(int hash, bool value) => m_bools[hash] = value;

    public void Set(int hash, long value) => m_longs[hash] = value;
}

public static class ZDOVars
{
    public static readonly int s_picked = "picked".GetStableHashCode();
    public static readonly int s_pickedTime = "picked_time".GetStableHashCode();
    public static readonly int s_plantTime = "plantTime".GetStableHashCode();
}

public class ZNetView : MonoBehaviour
{
    private ZDO m_zdo;

    private void Awake() => m_zdo = new ZDO();

    public bool IsValid() => m_zdo != null;

    public bool IsOwner() => m_zdo.m_owner;

    public ZDO GetZDO() => m_zdo;
}

public class ZNet : MonoBehaviour
{
    public static ZNet instance;
    /// <summary>The network time, set by the host.</summary>
    public DateTime m_time;

    private void Awake() => instance = this;

    public DateTime GetTime() => m_time;
}

public class ZNetScene : MonoBehaviour
{
    public static ZNetScene instance;
    public List<GameObject> m_prefabs = new();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake() => instance = this;

    public GameObject GetPrefab(string name) => m_prefabs.Find(prefab => prefab.name == name);

    /// <summary>
    /// Destroys the object outright, without removing its ZDO as the game's ZNetScene does.
    /// </summary>
    public void Destroy(GameObject go) => UnityEngine.Object.Destroy(go);
}

public class ObjectDB : MonoBehaviour
{
    public static ObjectDB instance;
    public List<GameObject> m_items = new();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake() => instance = this;

    public GameObject GetItemPrefab(string name) => m_items.Find(item => item.name == name);
}
