// Stand-in for the game's pickables and plants (the game is the host program and is not rebuilt): only
// the members that the mod reads, writes or patches. Patched methods are never inlined.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Pickable : MonoBehaviour
{
    private ZNetView m_nview;
    private bool m_picked;
    public GameObject m_itemPrefab;
    public int m_amount = 1;
    public float m_respawnTimeMinutes;
    public DropTable m_extraDrops = new();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        m_nview = GetComponent<ZNetView>();
        if (!m_nview || !m_nview.IsValid())
        {
            return;
        }
        m_picked = m_nview.GetZDO().GetBool(ZDOVars.s_picked);
        InvokeRepeating("UpdateRespawn", UnityEngine.Random.Range(1f, 5f), 60f);
    }

    private void UpdateRespawn()
    {
        if (!m_nview.IsValid() || !m_nview.IsOwner() || !m_picked || m_respawnTimeMinutes <= 0f)
        {
            return;
        }
        DateTime pickedAt = new(m_nview.GetZDO().GetLong(ZDOVars.s_pickedTime));
        if ((ZNet.instance.GetTime() - pickedAt).TotalMinutes > m_respawnTimeMinutes)
        {
            SetPicked(false);
        }
    }

    public void SetPicked(bool picked)
    {
        m_picked = picked;
        if (m_nview.IsOwner())
        {
            m_nview.GetZDO().Set(ZDOVars.s_picked, picked);
            if (picked)
            {
                m_nview.GetZDO().Set(ZDOVars.s_pickedTime, ZNet.instance.GetTime().Ticks);
            }
        }
    }

    public string GetHoverName() => m_itemPrefab ? m_itemPrefab.GetComponent<ItemDrop>().m_itemData.m_shared.m_name : "";

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetHoverText() => m_picked ? GetHoverName() : GetHoverName() + "\n[E] Pick";
}

public class Plant : MonoBehaviour
{
    private ZNetView m_nview;
    public string m_name = "Sapling";
    /// <summary>Seconds from planting to grown.</summary>
    public float m_growTime = 3000f;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        m_nview = GetComponent<ZNetView>();
        if (m_nview.IsOwner() && m_nview.GetZDO().GetLong(ZDOVars.s_plantTime) == 0L)
        {
            m_nview.GetZDO().Set(ZDOVars.s_plantTime, ZNet.instance.GetTime().Ticks);
        }
    }

    /// <summary>
    /// Gives m_growTime as it is, whereas the game's Plant picks a time between m_growTime and
    /// m_growTimeMax, seeded by the ZDO's id.
    /// </summary>
    private float GetGrowTime() => m_growTime;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetHoverText() => m_name + "\n( Healthy )";
}
