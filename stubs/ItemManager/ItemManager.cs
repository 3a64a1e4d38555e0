// Replacement for the ItemManager library (outside code that no registry serves), own code written from
// the mod's calls: loads a prefab from the asset bundle embedded in the calling mod's assembly and hands it
// to the game's ZNetScene, and an item also to ObjectDB, when those start.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using HarmonyLib;
using UnityEngine;

namespace ItemManager;

public enum Configurability
{
    /// <summary>
    /// The only value here; the ItemManager library also offers recipe, stats and full
    /// configurability.
    /// </summary>
    Disabled
}

public class Item
{
    public Configurability Configurable = Configurability.Disabled;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Item(string assetBundleFileName, string prefabName, string folderName = "assets")
    {
        GameObject prefab = PrefabManager.Register(Assembly.GetCallingAssembly(), assetBundleFileName, prefabName, folderName);
        if (!prefab.GetComponent<ItemDrop>())
        {
            prefab.AddComponent<ItemDrop>().m_itemData.m_dropPrefab = prefab;
        }
        PrefabManager.ItemPrefabs.Add(prefab);
    }
}

public static class PrefabManager
{
    private static readonly Dictionary<string, AssetBundle> Bundles = new();
    private static readonly List<GameObject> ScenePrefabs = new();
    internal static readonly List<GameObject> ItemPrefabs = new();

    static PrefabManager()
    {
        Harmony harmony = new("ItemManager");
        harmony.Patch(AccessTools.DeclaredMethod(typeof(ZNetScene), "Awake"), prefix: new HarmonyMethod(typeof(PrefabManager), nameof(AddToZNetScene)));
        harmony.Patch(AccessTools.DeclaredMethod(typeof(ObjectDB), "Awake"), prefix: new HarmonyMethod(typeof(PrefabManager), nameof(AddToObjectDB)));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static GameObject RegisterPrefab(string assetBundleFileName, string prefabName, string folderName = "assets") =>
        Register(Assembly.GetCallingAssembly(), assetBundleFileName, prefabName, folderName);

    internal static GameObject Register(Assembly assembly, string assetBundleFileName, string prefabName, string folderName)
    {
        GameObject prefab = LoadPrefab(assembly, assetBundleFileName, prefabName, folderName);
        ScenePrefabs.Add(prefab);
        return prefab;
    }

    /// <summary>Each bundle is loaded once, from the resource "{assembly}.{folder}.{bundle}".</summary>
    internal static GameObject LoadPrefab(Assembly assembly, string assetBundleFileName, string prefabName, string folderName)
    {
        if (!Bundles.TryGetValue(assetBundleFileName, out AssetBundle bundle))
        {
            string resourceName = $"{assembly.GetName().Name}.{folderName}.{assetBundleFileName}";
            using Stream stream = assembly.GetManifestResourceStream(resourceName) ?? throw new FileNotFoundException($"No embedded asset bundle {resourceName}");
            Bundles[assetBundleFileName] = bundle = AssetBundle.LoadFromStream(stream);
        }
        return bundle.LoadAsset<GameObject>(prefabName);
    }

    private static void AddToZNetScene(ZNetScene __instance) => AddMissing(__instance.m_prefabs, ScenePrefabs);

    private static void AddToObjectDB(ObjectDB __instance) => AddMissing(__instance.m_items, ItemPrefabs);

    private static void AddMissing(List<GameObject> registry, List<GameObject> prefabs) => registry.AddRange(prefabs.FindAll(prefab => !registry.Contains(prefab)));
}
