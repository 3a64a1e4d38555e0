/*
 * Checks the time-left line added to the hover text of picked plantings and growing plants, and
 * when it is left out. Advance moves the network clock forward by whole seconds between readings.
 */
using System;
using UnityEngine;
using Xunit;

namespace Plantations.Tests;

public class TimerTests
{
    private const string ReadyLine = "<color=#00FF00>Ready to harvest</color>";

    private static void Advance(double seconds) => ZNet.instance.m_time = ZNet.instance.m_time.AddSeconds(seconds);

    [Fact]
    public void PickedPlantingShowsTimeToRegrow()
    {
        Host.StartWorld();
        Pickable pickable = GameWorld.PlacePlanting("RD_Dandelion", default).GetComponent<Pickable>();

        // With the default 30-minute respawn, 600 s in leaves 1200 s, shown as 20m 00s; 1200 s
        // more reaches zero and the green ready line shows instead.
        Advance(600);
        Assert.Equal("Dandelion\nReady in 20m 00s", pickable.GetHoverText());
        Advance(1200);
        Assert.Equal("Dandelion\n" + ReadyLine, pickable.GetHoverText());
        pickable.SetPicked(false);
        Assert.Equal("Dandelion\n[E] Pick", pickable.GetHoverText());
    }

    [Theory]
    [InlineData(120f, 3539, "Dandelion\nReady in 01h 01m 01s")]
    [InlineData(1f, 15, "Dandelion\nReady in 45s")]
    public void TimeLeftIsShownInHoursMinutesAndSeconds(float respawnTimeMinutes, double elapsedSeconds, string expected)
    {
        // 120 minutes is 7200 s, less 3539 leaves 3661 s, or 1 h 1 m 1 s; 1 minute less 15 s
        // leaves 45 s, shown with no hour or minute part.
        Host.StartWorld();
        PlantationsPlugin.CE_RD_Dandelion_RespawnTimeMinutes.Value = respawnTimeMinutes;
        Pickable pickable = GameWorld.PlacePlanting("RD_Dandelion", default).GetComponent<Pickable>();

        Advance(elapsedSeconds);

        Assert.Equal(expected, pickable.GetHoverText());
    }

    [Fact]
    public void GrowingPlantingGainsItsGrowthLineAndOtherPlantsOnlyWithTheOption()
    {
        Host.StartWorld();
        Plant planting = Host.Wake<Plant>("RD_Dandelion(Clone)", owner: true);
        Plant carrot = Host.Wake<Plant>("Sapling_Carrot(Clone)", owner: true);

        Advance(1000);
        // After 1000 s the planting has 2000 s left, shown as 33m 20s, while the carrot gets no
        // time line until the option is switched on.
        Assert.Equal("Sapling\n( Healthy )\nReady in 33m 20s", planting.GetHoverText());
        Assert.Equal("Sapling\n( Healthy )", carrot.GetHoverText());
        PlantationsPlugin.CE_VanillaPlantTimerUI_Enabled.Value = true;
        Advance(2000);
        Assert.Equal("Sapling\n( Healthy )\n" + ReadyLine, carrot.GetHoverText());
    }

    [Fact]
    public void NoPickOrPlantTimeLeavesTheTextAsItWas()
    {
        Host.StartWorld();
        Pickable pickable = Host.Wake<Pickable>("RD_Dandelion(Clone)", owner: false, picked: true);
        Plant plant = Host.Wake<Plant>("RD_Dandelion(Clone)", owner: false);

        // A non-owned pickable woken as picked but with no pick time, and a non-owned plant, both
        // keep the game's text unchanged.
        Assert.Equal("Dandelion", pickable.GetHoverText());
        Assert.Equal("Sapling\n( Healthy )", plant.GetHoverText());
    }
}
