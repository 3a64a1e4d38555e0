/*
 * Right after Pickable.Awake, forces new pickables of a fixed set of prefabs into the picked
 * state, so they start empty and grow back on their respawn timer. The postfix checks several
 * things in order: the prefab name hash, a positive respawn time, a valid network view, ownership,
 * and the ZDO's picked flag and picked time. Only then does it call SetPicked(true). Prefab names
 * lose their clone suffix before hashing, and the hashes are cached by raw object name.
 */
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;

namespace Plantations;

// Ensures Plantations plants spawn with yield=0 (empty),
// while preserving future respawn yields.
//
// Anything that lands with pickedTime=0 on our allowed prefab gets SetPicked(true),
// once, on the owner only.
[HarmonyPatch]
internal static class Code_PlantationsStartEmpty
{
    /// <summary>
    /// Unity appends this suffix to instantiated objects, so it must be stripped to match prefab
    /// names.
    /// </summary>
    private const string CloneSuffix = "(Clone)";

    /// <summary>
    /// Holds stable hashes rather than strings, so each Awake does one int lookup against the
    /// hashed object name.
    /// </summary>
    private static readonly HashSet<int> AllowedPrefabHashes = new()
    {
        "RD_Dandelion".GetStableHashCode(),
        "RD_Mushroom".GetStableHashCode(),
        "RD_Mushroom_yellow".GetStableHashCode(),
        "RD_RaspberryBush".GetStableHashCode(),
        "RD_BlueberryBush".GetStableHashCode(),
        "RD_thistle".GetStableHashCode(),
        "RD_CloudberryBush".GetStableHashCode(),
        "RD_MushroomSmokePuff".GetStableHashCode(),
        "RD_Fiddlehead".GetStableHashCode(),
    };

    /// <summary>
    /// Keyed by the raw name, so "RD_Mushroom(Clone)" and "RD_Mushroom" take separate entries that
    /// hold the same hash.
    /// </summary>
    private static readonly Dictionary<string, int> NameHashCache = new(32);

    /// <summary>
    /// Compiled accessor for the private m_nview field, which avoids a reflection lookup on every
    /// Awake.
    /// </summary>
    private static readonly AccessTools.FieldRef<Pickable, ZNetView> PickableNViewRef =
        AccessTools.FieldRefAccess<Pickable, ZNetView>("m_nview");

    private static int GetPrefabNameStableHash(string name)
    {
        // A null or empty name maps to 0 and is not cached.
        if (string.IsNullOrEmpty(name)) return 0;
        if (NameHashCache.TryGetValue(name, out int cached)) return cached;

        // For example, "RD_thistle(Clone)" becomes "RD_thistle", while a name without the suffix
        // is hashed unchanged.
        string stripped = name.EndsWith(CloneSuffix, System.StringComparison.Ordinal)
            ? name.Substring(0, name.Length - CloneSuffix.Length)
            : name;
        int hash = stripped.GetStableHashCode();
        NameHashCache[name] = hash;
        return hash;
    }

    private static bool IsAllowed(GameObject obj)
    {
        if (!obj) return false;
        return AllowedPrefabHashes.Contains(GetPrefabNameStableHash(obj.name));
    }

    // Re-latch only truly unlatched pickables.
    [HarmonyPostfix]
    [HarmonyPatch(typeof(Pickable), "Awake")]
    private static void Pickable_Awake_Postfix(Pickable __instance)
    {
        if (__instance == null) return;
        if (!IsAllowed(__instance.gameObject)) return;
        // Pickables without a positive respawn time are left as spawned, since latching them would
        // leave nothing to regrow.
        if (__instance.m_respawnTimeMinutes <= 0f) return;

        ZNetView nview = PickableNViewRef(__instance);
        if (!nview || !nview.IsValid()) return;
        // Only the owner writes the ZDO, so other clients leave the state to the owner.
        if (!nview.IsOwner()) return;

        ZDO zdo = nview.GetZDO();
        if (zdo == null) return;

        // Already picked: the respawn state is already set.
        if (zdo.GetBool(ZDOVars.s_picked, false)) return;

        // Fresh instance only. Never interfere with an existing respawn cycle.
        if (zdo.GetLong(ZDOVars.s_pickedTime, 0L) != 0L) return;

        // SetPicked is called only after every guard above has passed.
        __instance.SetPicked(true);
    }
}
