// The host's part: loads the plug-in as the mod loader would, starts the game's world stand-in and prints
// what the game's own registries hold of the mod.
using System;
using System.Linq;
using Plantations;
using UnityEngine;

new GameObject("BepInEx_Manager").AddComponent<PlantationsPlugin>();
GameWorld.Start();

Console.WriteLine("ObjectDB items of the mod:");
foreach (GameObject item in ObjectDB.instance.m_items.Where(item => item.name.StartsWith("RD_")))
{
    Console.WriteLine($"  {item.name}");
}

Console.WriteLine("Cultivator's piece table:");
foreach (GameObject prefab in ObjectDB.instance.GetItemPrefab("Cultivator").GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces.m_pieces)
{
    Piece piece = prefab.GetComponent<Piece>();
    string station = piece.m_craftingStation ? piece.m_craftingStation.name : "none";
    string cost = string.Join(", ", piece.m_resources.Select(r => $"{r.m_amount} {r.m_resItem.gameObject.name}{(r.m_recover ? " (recovered)" : "")}"));
    Console.WriteLine($"  {prefab.name}: category {piece.m_category}, crafting station {station}, costs {cost}");
}

Console.WriteLine("ZNetScene effects of the mod:");
foreach (GameObject prefab in ZNetScene.instance.m_prefabs.Where(prefab => prefab.name.EndsWith("_rd_plantations")))
{
    Console.WriteLine($"  {prefab.name}");
}
