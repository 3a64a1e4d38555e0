using HarmonyLib;
using Plantations;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plantations.Tests;

/// <summary>
/// Starts the plug-in once per run as the mod loader does, then a new game world for each test.
/// </summary>
internal static class Host
{
    static Host() => new GameObject("BepInEx_Manager").AddComponent<PlantationsPlugin>();

    public static Player StartWorld()
    {
        PlantationsPlugin.CE_RD_Dandelion_DropAmount.Value = 1;
        PlantationsPlugin.CE_RD_Dandelion_ExtraDropAmount.Value = 1;
        PlantationsPlugin.CE_RD_Dandelion_ExtraDropChance.Value = 0.25f;
        PlantationsPlugin.CE_RD_Dandelion_RespawnTimeMinutes.Value = 30f;
        PlantationsPlugin.CE_RD_Dandelion_VanillaSeedDropEnabled.Value = true;
        PlantationsPlugin.CE_VanillaPlantTimerUI_Enabled.Value = false;
        return GameWorld.Start();
    }

    public static ItemDrop.ItemData Item(string name) => ObjectDB.instance.GetItemPrefab(name).GetComponent<ItemDrop>().m_itemData;

    public static T Private<T>(object instance, string field) => (T)AccessTools.Field(instance.GetType(), field).GetValue(instance);

    /// <summary>Wakes a pickable or plant on an object whose network view was set up first.</summary>
    public static T Wake<T>(string name, bool owner, long pickedTime = 0L, bool picked = false) where T : MonoBehaviour, new()
    {
        GameObject gameObject = new(name);
        ZDO zdo = gameObject.AddComponent<ZNetView>().GetZDO();
        zdo.m_owner = owner;
        zdo.Set(ZDOVars.s_pickedTime, pickedTime);
        zdo.Set(ZDOVars.s_picked, picked);
        return gameObject.AddComponent<T>();
    }
}
