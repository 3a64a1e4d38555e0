// Replacement for the PieceManager library (outside code that no registry serves), own code written from
// the mod's calls: when the game's ObjectDB starts, each build piece gets its category, crafting station
// and requirements, and joins its tools' piece tables and ZNetScene.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using HarmonyLib;
using UnityEngine;

namespace PieceManager;

public enum CraftingTable
{
    None
}

public class BuildPiece
{
    private static readonly List<BuildPiece> Pieces = new();
    public readonly GameObject Prefab;
    public readonly ToolList Tool = new();
    public readonly PieceCategory Category = new();
    public readonly CraftingStationSetting Crafting = new();
    public readonly SpecialProperties SpecialProperties = new();
    public readonly RequiredItemList RequiredItems = new();

    static BuildPiece()
    {
        new Harmony("PieceManager").Patch(AccessTools.DeclaredMethod(typeof(ObjectDB), "Awake"), postfix: new HarmonyMethod(typeof(BuildPiece), nameof(AddToGame)));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public BuildPiece(string assetBundleFileName, string prefabName, string folderName = "assets")
    {
        Prefab = ItemManager.PrefabManager.LoadPrefab(Assembly.GetCallingAssembly(), assetBundleFileName, prefabName, folderName);
        Pieces.Add(this);
    }

    private static void AddToGame(ObjectDB __instance)
    {
        foreach (BuildPiece buildPiece in Pieces)
        {
            Piece piece = buildPiece.Prefab.GetComponent<Piece>() ?? buildPiece.Prefab.AddComponent<Piece>();
            piece.m_category = buildPiece.Category.Name;
            // Only None is handled here: any other table leaves the prefab's station as it was,
            // whereas PieceManager looks that station up among the game's prefabs.
            if (buildPiece.Crafting.Table == CraftingTable.None)
            {
                piece.m_craftingStation = null;
            }
            piece.m_resources = buildPiece.RequiredItems.Items.Select(required => new Piece.Requirement
            {
                m_resItem = __instance.GetItemPrefab(required.Item)?.GetComponent<ItemDrop>(),
                m_amount = required.Amount,
                m_recover = required.Recover
            }).ToArray();
            foreach (string tool in buildPiece.Tool.Names)
            {
                PieceTable table = __instance.GetItemPrefab(tool)?.GetComponent<ItemDrop>()?.m_itemData.m_shared.m_buildPieces;
                AddOnce(table?.m_pieces, buildPiece.Prefab);
            }
            AddOnce(ZNetScene.instance ? ZNetScene.instance.m_prefabs : null, buildPiece.Prefab);
        }
    }

    private static void AddOnce(List<GameObject> registry, GameObject prefab)
    {
        if (registry != null && !registry.Contains(prefab))
        {
            registry.Add(prefab);
        }
    }
}

public class ToolList
{
    internal readonly List<string> Names = new();

    public void Add(string name) => Names.Add(name);
}

public class PieceCategory
{
    internal string Name;

    public void Set(string name) => Name = name;
}

public class CraftingStationSetting
{
    internal CraftingTable? Table;

    public void Set(CraftingTable table) => Table = table;
}

/// <summary>Recorded only: this replacement has no admin gate and writes no config.</summary>
public class SpecialProperties
{
    public bool AdminOnly;
    public bool NoConfig;
}

public class RequiredItemList
{
    internal readonly List<(string Item, int Amount, bool Recover)> Items = new();

    public void Add(string item, int amount, bool recover) => Items.Add((item, amount, recover));
}

/// <summary>Rendering is not rebuilt: the objects are recorded for the swap.</summary>
public static class MaterialReplacer
{
    private static readonly Dictionary<GameObject, ShaderType> ObjectsForShaderSwap = new();

    public enum ShaderType
    {
        UseUnityShader
    }

    public static void RegisterGameObjectForShaderSwap(GameObject go, ShaderType type) => ObjectsForShaderSwap[go] = type;
}
