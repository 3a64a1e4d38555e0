/*
 * Checks what the plug-in does when a dandelion pickable wakes: the yield, respawn timing and seed
 * drop it copies from the configuration, the limits it holds those values to, and which objects it
 * leaves alone. Each test first calls Host.StartWorld, which puts the dandelion settings back to
 * fixed defaults and starts a fresh world, then changes settings before placing. Plantings come
 * from GameWorld.PlacePlanting, while wild or hand-built objects come from Host.Wake, which sets
 * network ownership and pick state before the pickable's Awake runs.
 */
using UnityEngine;
using Xunit;

namespace Plantations.Tests;

public class PickableTests
{
    private static Pickable PlaceDandelion() => GameWorld.PlacePlanting("RD_Dandelion", new Vector3(0f, 0f, 2f)).GetComponent<Pickable>();

    [Fact]
    public void PlantingWakesWithTheConfiguredYield()
    {
        Host.StartWorld();
        PlantationsPlugin.CE_RD_Dandelion_DropAmount.Value = 3;
        PlantationsPlugin.CE_RD_Dandelion_ExtraDropAmount.Value = 2;
        PlantationsPlugin.CE_RD_Dandelion_ExtraDropChance.Value = 0.4f;
        PlantationsPlugin.CE_RD_Dandelion_RespawnTimeMinutes.Value = 45f;

        Pickable pickable = PlaceDandelion();

        Assert.Same(ObjectDB.instance.GetItemPrefab("Dandelion"), pickable.m_itemPrefab);
        Assert.Equal(3, pickable.m_amount);
        Assert.Equal(45f, pickable.m_respawnTimeMinutes);
        Assert.Equal(0.4f, pickable.m_extraDrops.m_dropChance);
        DropTable.DropData seed = Assert.Single(pickable.m_extraDrops.m_drops);
        Assert.Same(ObjectDB.instance.GetItemPrefab("RD_seed_dandelion"), seed.m_item);
        Assert.Equal((2, 2), (seed.m_stackMin, seed.m_stackMax));
        (string method, float delay, float rate) = Assert.Single(pickable.Invokes);
        Assert.Equal("UpdateRespawn", method);
        Assert.InRange(delay, 1f, 2f);
        Assert.Equal(10f, rate);

        // A later placement picks up the changed setting, so the values are read for each
        // placement rather than once at start.
        PlantationsPlugin.CE_RD_Dandelion_DropAmount.Value = 5;
        Assert.Equal(5, PlaceDandelion().m_amount);
    }

    [Fact]
    public void OutOfRangeValuesAreHeldAtTheirLimits()
    {
        Host.StartWorld();
        PlantationsPlugin.CE_RD_Dandelion_DropAmount.Value = 0;
        PlantationsPlugin.CE_RD_Dandelion_RespawnTimeMinutes.Value = -5f;
        PlantationsPlugin.CE_RD_Dandelion_ExtraDropChance.Value = 1.5f;

        Pickable pickable = PlaceDandelion();

        // Each value is held to its limit: a drop amount of 0 becomes 1, a respawn of -5 becomes 0
        // and a chance of 1.5 becomes 1.
        Assert.Equal(1, pickable.m_amount);
        Assert.Equal(0f, pickable.m_respawnTimeMinutes);
        Assert.Equal(1f, pickable.m_extraDrops.m_dropChance);
        // With no respawn time the game's own schedule stays and the planting is not emptied.
        Assert.Equal(60f, Assert.Single(pickable.Invokes).Rate);
        Assert.False(pickable.GetComponent<ZNetView>().GetZDO().GetBool(ZDOVars.s_picked));
    }

    [Theory]
    [InlineData(0, 0.5f, false)]
    [InlineData(2, -0.5f, false)]
    [InlineData(2, 0.5f, true)]
    public void NoExtraDropWithoutAmountChanceOrSeed(int extraDropAmount, float extraDropChance, bool seedMissing)
    {
        // The three cases are no extra amount, a negative chance, and the seed removed from both
        // the item database and the network prefab list; each leaves the pickable with no extra
        // drop table at all.
        Host.StartWorld();
        PlantationsPlugin.CE_RD_Dandelion_ExtraDropAmount.Value = extraDropAmount;
        PlantationsPlugin.CE_RD_Dandelion_ExtraDropChance.Value = extraDropChance;
        if (seedMissing)
        {
            ObjectDB.instance.m_items.Remove(ObjectDB.instance.GetItemPrefab("RD_seed_dandelion"));
            ZNetScene.instance.m_prefabs.Remove(ZNetScene.instance.GetPrefab("RD_seed_dandelion"));
        }

        Assert.Null(PlaceDandelion().m_extraDrops);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void WildPickableGetsOnlyTheSeedDrop(bool vanillaSeedDropEnabled)
    {
        Host.StartWorld();
        PlantationsPlugin.CE_RD_Dandelion_DropAmount.Value = 4;
        PlantationsPlugin.CE_RD_Dandelion_VanillaSeedDropEnabled.Value = vanillaSeedDropEnabled;

        // A wild dandelion, known by its clone name, keeps one item whatever DropAmount says,
        // loses its item prefab and is not marked picked.
        Pickable wild = Host.Wake<Pickable>("Pickable_Dandelion(Clone)", owner: true);

        Assert.Equal(1, wild.m_amount);
        Assert.Null(wild.m_itemPrefab);
        Assert.False(wild.GetComponent<ZNetView>().GetZDO().GetBool(ZDOVars.s_picked));
        if (vanillaSeedDropEnabled)
        {
            Assert.Same(ObjectDB.instance.GetItemPrefab("RD_seed_dandelion"), Assert.Single(wild.m_extraDrops.m_drops).m_item);
        }
        else
        {
            // With the seed drop off, the table is still there but holds no drops, so it is empty
            // rather than null.
            Assert.Empty(wild.m_extraDrops.m_drops);
        }
    }

    [Fact]
    public void PlacedPlantingStartsPicked()
    {
        Host.StartWorld();

        ZDO zdo = PlaceDandelion().GetComponent<ZNetView>().GetZDO();

        Assert.True(zdo.GetBool(ZDOVars.s_picked));
        // The planting is marked picked at the world's current time, so it must wait out its
        // respawn before it can be picked.
        Assert.Equal(ZNet.instance.GetTime().Ticks, zdo.GetLong(ZDOVars.s_pickedTime));
    }

    [Theory]
    [InlineData(false, 0L)]
    [InlineData(true, 1234L)]
    public void NonOwnerOrTimedPlantingIsLeftAlone(bool owner, long pickedTime)
    {
        Host.StartWorld();

        // The two cases are a copy not owned here and an owned copy that already has a pick time
        // of 1234; neither is marked picked nor given a new time.
        ZDO zdo = Host.Wake<Pickable>("RD_Dandelion(Clone)", owner, pickedTime).GetComponent<ZNetView>().GetZDO();

        Assert.False(zdo.GetBool(ZDOVars.s_picked));
        Assert.Equal(pickedTime, zdo.GetLong(ZDOVars.s_pickedTime));
    }
}
