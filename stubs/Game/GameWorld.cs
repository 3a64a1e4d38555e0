// Stand-in for the game's own start (the game is the host program and is not rebuilt), shared by the
// example and the tests: the network, the prefab scene, ObjectDB with the vanilla items the mod names, a
// player in front of the camera; and a planting placed as the game instantiates it from the bundle.
using System;
using UnityEngine;

public static class GameWorld
{
    private static readonly string[] VanillaDrops = { "Dandelion", "Mushroom", "MushroomYellow", "Raspberry", "Blueberries", "Thistle", "Cloudberry", "MushroomSmokePuff", "Fiddleheadfern" };

    /// <summary>Starts a new world and gives its player, at the origin with the camera looking along +z.</summary>
    public static Player Start()
    {
        Physics.SceneColliders.Clear();
        ZInput.s_buttonsUp.Clear();
        Time.time = 0f;
        Hud.instance = new Hud();
        new GameObject("_NetworkManager").AddComponent<ZNet>().m_time = new DateTime(2026, 1, 1);
        new GameObject("_ZNetScene").AddComponent<ZNetScene>();
        GameObject main = new("_GameMain");
        main.SetActive(false);
        ObjectDB objectDB = main.AddComponent<ObjectDB>();
        objectDB.m_items.Add(CreateItem("Cultivator", new PieceTable { m_canRemovePieces = false, m_skill = Skills.SkillType.Farming }));
        objectDB.m_items.Add(CreateItem("Hammer", new PieceTable()));
        foreach (string drop in VanillaDrops)
        {
            objectDB.m_items.Add(CreateItem(drop, null));
        }
        main.SetActive(true);
        new GameObject("_GameCamera").AddComponent<GameCamera>();
        Player player = new GameObject("Player").AddComponent<Player>();
        player.m_eye = player.transform;
        return player;
    }

    /// <summary>The bundle's prefabs are blank, so the clone gets the parts a planting's prefab has.</summary>
    public static GameObject PlacePlanting(string prefabName, Vector3 position)
    {
        GameObject planting = new(prefabName + "(Clone)");
        planting.transform.position = position;
        planting.AddComponent<ZNetView>();
        planting.AddComponent<Piece>();
        planting.AddComponent<Collider>();
        planting.AddComponent<Pickable>();
        return planting;
    }

    private static GameObject CreateItem(string name, PieceTable buildPieces)
    {
        GameObject prefab = new(name);
        ItemDrop.ItemData item = prefab.AddComponent<ItemDrop>().m_itemData;
        item.m_dropPrefab = prefab;
        item.m_shared.m_name = name;
        if (buildPieces != null)
        {
            item.m_shared.m_buildPieces = buildPieces;
            item.m_shared.m_attack.m_attackStamina = 5f;
            item.m_shared.m_useDurability = true;
            item.m_durability = 100f;
        }
        return prefab;
    }
}
