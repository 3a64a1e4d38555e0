/*
 * Checks that starting the plug-in registers each seed item and each planting build piece with the
 * game. SeedByPlanting pairs the nine planting names with the seed each one costs. The test
 * compares the cultivator's pieces with these names in any order, then checks each piece's
 * category, crafting station, single recovered seed requirement and network registration.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Plantations.Tests;

public class StartTests
{
    private static readonly Dictionary<string, string> SeedByPlanting = new()
    {
        ["RD_Dandelion"] = "RD_seed_dandelion",
        ["RD_Mushroom"] = "RD_red_spore",
        ["RD_Mushroom_yellow"] = "RD_yellow_spore",
        ["RD_RaspberryBush"] = "RD_seed_raspberry",
        ["RD_BlueberryBush"] = "RD_seed_blueberry",
        ["RD_thistle"] = "RD_seed_thistle",
        ["RD_CloudberryBush"] = "RD_seed_cloudberry",
        ["RD_MushroomSmokePuff"] = "RD_seed_smokepuff",
        ["RD_Fiddlehead"] = "RD_seed_fiddlehead"
    };

    [Fact]
    public void Start_PutsSeedsPlantingsAndEffectsIntoTheGame()
    {
        Host.StartWorld();

        Assert.All(SeedByPlanting.Values, seed => Assert.NotNull(ObjectDB.instance.GetItemPrefab(seed)));
        List<GameObject> cultivatorPieces = Host.Item("Cultivator").m_shared.m_buildPieces.m_pieces;
        Assert.Equal(SeedByPlanting.Keys.OrderBy(name => name), cultivatorPieces.Select(prefab => prefab.name).OrderBy(name => name));
        foreach (GameObject prefab in cultivatorPieces)
        {
            Piece piece = prefab.GetComponent<Piece>();
            Assert.Equal("Silvestres", piece.m_category);
            Assert.False(piece.m_craftingStation);
            Piece.Requirement requirement = Assert.Single(piece.m_resources);
            Assert.Same(ObjectDB.instance.GetItemPrefab(SeedByPlanting[prefab.name]), requirement.m_resItem.gameObject);
            Assert.Equal(1, requirement.m_amount);
            Assert.True(requirement.m_recover);
            Assert.Same(prefab, ZNetScene.instance.GetPrefab(prefab.name));
        }
        // The hammer receives none of the plantings, and seven prefabs whose names end in
        // _rd_plantations are added to the network scene.
        Assert.Empty(Host.Item("Hammer").m_shared.m_buildPieces.m_pieces);
        Assert.Equal(7, ZNetScene.instance.m_prefabs.Count(prefab => prefab.name.EndsWith("_rd_plantations")));
    }
}
