/*
 * Adds a regrow countdown or a ready line to the hover text of selected pickables and plants. Both
 * postfixes read a start time that the object's ZDO stores as DateTime ticks and subtract it from
 * ZNet's network time. They then compare the elapsed seconds with the respawn or grow time and
 * format what remains through two localization tokens. The pickable postfix replaces the hover
 * text with the localized name plus that line, while the plant postfix appends the line below the
 * existing text.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;

namespace Plantations;

[HarmonyPatch]
internal static class Code_PlantationsTimerUI
{
    private const string TokenReady   = "$ve_plantation_ready";
    private const string TokenReadyIn = "$ve_plantation_ready_in";

    /// <summary>
    /// Matched against the prefab name as plain strings, unlike the hash set in
    /// Code_PlantationsStartEmpty.
    /// </summary>
    private static readonly HashSet<string> AllowedPickables = new()
    {
        "RD_Dandelion",
        "RD_Mushroom",
        "RD_Mushroom_yellow",
        "RD_RaspberryBush",
        "RD_BlueberryBush",
        "RD_thistle",
        "RD_CloudberryBush",
        "RD_MushroomSmokePuff",
        "RD_Fiddlehead"
    };

    private static readonly HashSet<string> AllowedPlants = new()
    {
        "RD_Dandelion",
        "RD_Mushroom",
        "RD_Mushroom_yellow",
        "RD_RaspberryBush",
        "RD_BlueberryBush",
        "RD_thistle",
        "RD_CloudberryBush",
        "RD_MushroomSmokePuff",
        "RD_Fiddlehead"
    };

    private static readonly AccessTools.FieldRef<Plant, ZNetView> PlantNViewRef =
        AccessTools.FieldRefAccess<Plant, ZNetView>("m_nview");

    private static readonly AccessTools.FieldRef<Pickable, ZNetView> PickableNViewRef =
        AccessTools.FieldRefAccess<Pickable, ZNetView>("m_nview");

    /// <summary>
    /// Read directly, so the timer shows only while the pickable is locally marked picked.
    /// </summary>
    private static readonly AccessTools.FieldRef<Pickable, bool> PickablePickedRef =
        AccessTools.FieldRefAccess<Pickable, bool>("m_picked");

    /// <summary>
    /// Delegate bound to Plant's GetGrowTime; its result is treated as seconds below.
    /// </summary>
    private static readonly Func<Plant, float> PlantGetGrowTime =
        AccessTools.MethodDelegate<Func<Plant, float>>(
            AccessTools.DeclaredMethod(typeof(Plant), "GetGrowTime"));

    private static string GetPieceName(GameObject obj)
    {
        if (!obj) return string.Empty;
        string prefabName = Utils.GetPrefabName(obj);
        // Falls back to the raw object name when Utils returns no prefab name.
        return string.IsNullOrEmpty(prefabName) ? obj.name : prefabName;
    }

    private static bool IsAllowedPickable(GameObject obj)
    {
        if (!obj) return false;
        return AllowedPickables.Contains(GetPieceName(obj));
    }

    private static bool IsAllowedPlant(GameObject obj)
    {
        if (!obj) return false;
        string name = GetPieceName(obj);
        if (AllowedPlants.Contains(name)) return true;
        // A plant not in the list still gets the timer when the vanilla config switch is on, so
        // enabling it covers every Plant.
        return PlantationsPlugin.CE_VanillaPlantTimerUI_Enabled.Value;
    }

    /// <summary>
    /// Zero or negative gives an empty string. Whole days count as hours, so 90061 s (1 d 1 h 1 m 1 s)
    /// shows "25h 01m 01s".
    /// </summary>
    private static string FormatTime(double seconds)
    {
        if (seconds <= 0.0) return string.Empty;
        TimeSpan t = TimeSpan.FromSeconds(seconds);
        if (t.TotalHours >= 1.0) return $"{(int)t.TotalHours:D2}h {t.Minutes:D2}m {t.Seconds:D2}s";
        // For example, 125 s gives "02m 05s"; under one minute, 0.4 s gives "00s".
        if (t.TotalMinutes >= 1.0) return $"{t.Minutes:D2}m {t.Seconds:D2}s";
        return $"{t.Seconds:D2}s";
    }

    private static string GetReadyLine() =>
        $"<color=#00FF00>{Localization.instance.Localize(TokenReady)}</color>";

    /// <summary>
    /// The localized text of TokenReadyIn is used as a format string, with the formatted time as
    /// argument {0}.
    /// </summary>
    private static string GetRemainingLine(double remainingSeconds) =>
        string.Format(Localization.instance.Localize(TokenReadyIn), FormatTime(remainingSeconds));

    [HarmonyPatch(typeof(Pickable), "GetHoverText")]
    [HarmonyPostfix]
    private static void Pickable_GetHoverText_Postfix(Pickable __instance, ref string __result)
    {
        if (__instance == null) return;
        if (!IsAllowedPickable(__instance.gameObject)) return;
        if (__instance.m_respawnTimeMinutes <= 0f) return;

        // Unpicked pickables keep their original hover text.
        if (!PickablePickedRef(__instance)) return;

        ZNetView nview = PickableNViewRef(__instance);
        ZDO zdo = nview ? nview.GetZDO() : null;
        if (zdo == null) return;
        if (ZNet.instance == null) return;

        long pickedTime = zdo.GetLong(ZDOVars.s_pickedTime, 0L);
        // Zero or a negative tick value means no recorded pick time, so nothing is shown.
        if (pickedTime <= 0) return;

        DateTime pickedAt = new DateTime(pickedTime);
        TimeSpan elapsed = ZNet.instance.GetTime() - pickedAt;

        // Example: a 30-minute respawn gives 1800 s; after 600 s elapsed, 1200 s remain and show
        // "20m 00s".
        double totalSeconds = __instance.m_respawnTimeMinutes * 60.0;
        double remainingSeconds = totalSeconds - elapsed.TotalSeconds;

        string baseText = Localization.instance.Localize(__instance.GetHoverName());

        // The original hover text is discarded and rebuilt from the hover name, which drops any
        // other lines it held.
        __result = remainingSeconds <= 0.0
            ? $"{baseText}\n{GetReadyLine()}"
            : $"{baseText}\n{GetRemainingLine(remainingSeconds)}";
    }

    [HarmonyPatch(typeof(Plant), "GetHoverText")]
    [HarmonyPostfix]
    private static void Plant_GetHoverText_Postfix(Plant __instance, ref string __result)
    {
        if (__instance == null) return;
        if (!IsAllowedPlant(__instance.gameObject)) return;

        ZNetView nview = PlantNViewRef(__instance);
        ZDO zdo = nview ? nview.GetZDO() : null;
        if (zdo == null) return;
        if (ZNet.instance == null) return;

        long plantTime = zdo.GetLong(ZDOVars.s_plantTime, 0L);
        // Without a stored plant time, the original hover text stays untouched.
        if (plantTime <= 0) return;

        DateTime plantedAt = new DateTime(plantTime);
        TimeSpan elapsed = ZNet.instance.GetTime() - plantedAt;

        float totalSeconds = PlantGetGrowTime(__instance);
        // Example: a grow time of 3600 s with 3000 s elapsed leaves 600 s, shown as "10m 00s".
        double remainingSeconds = totalSeconds - elapsed.TotalSeconds;

        string readinessLine = remainingSeconds <= 0.0
            ? GetReadyLine()
            : GetRemainingLine(remainingSeconds);

        // An empty original result gets the readiness line alone, without a leading newline.
        __result = string.IsNullOrEmpty(__result)
            ? readinessLine
            : $"{__result}\n{readinessLine}";
    }
}
