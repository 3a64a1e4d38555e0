/*
 * Checks removing a placed dandelion planting in build mode: the cultivator removes it and is
 * charged, the hammer cannot, too little stamina uses up the press, and removal waits for a delay
 * after the button is released. xUnit builds a new instance for each test, so the two fields start
 * a fresh world and place the planting at (0, 0, 2) before every test. Each Frame sets the game
 * time and the released buttons, then runs one placement update.
 */
using HarmonyLib;
using UnityEngine;
using Xunit;

namespace Plantations.Tests;

public class RemovalTests
{
    private readonly Player m_player = Host.StartWorld();
    private readonly GameObject m_planting = GameWorld.PlacePlanting("RD_Dandelion", new Vector3(0f, 0f, 2f));

    /// <summary>One frame of build mode at the given time, with or without the Remove button's release.</summary>
    private void Frame(float time, bool released)
    {
        Time.time = time;
        ZInput.s_buttonsUp.Clear();
        if (released)
        {
            ZInput.s_buttonsUp.Add("Remove");
        }
        m_player.UpdatePlacement(true);
    }

    [Fact]
    public void CultivatorRemovesPlantingAndIsCharged()
    {
        ItemDrop.ItemData cultivator = Host.Item("Cultivator");
        m_player.EquipItem(cultivator);

        Frame(1f, released: true);

        Assert.False(m_planting);
        // One removal costs 10 stamina (ending at 90) and one point of durability (100 to 99),
        // adds one to the player's removal debt, and plays the destroy effect at the planting's
        // spot.
        Assert.Equal(90f, m_player.m_stamina);
        Assert.Equal(99f, cultivator.m_durability);
        Assert.Equal(1, Host.Private<int>(m_player, "m_buildRemoveDebt"));
        Assert.Equal(new Vector3(0f, 0f, 2f), Assert.Single(cultivator.m_shared.m_destroyEffect.m_createdAt));
    }

    [Fact]
    public void HammerCannotRemovePlantingButRemovesOtherPieces()
    {
        m_player.EquipItem(Host.Item("Hammer"));

        Frame(1f, released: true);

        Assert.True(m_planting);
        Assert.False((bool)AccessTools.Method(typeof(Player), "RemovePiece").Invoke(m_player, null));
        // The planting is destroyed by hand so the ray reaches the wall behind it, which is given
        // a Piece and a Collider in its place.
        Object.Destroy(m_planting);
        GameObject wall = new("woodwall(Clone)");
        wall.transform.position = new Vector3(0f, 0f, 2f);
        wall.AddComponent<Piece>();
        wall.AddComponent<Collider>();
        Frame(2f, released: true);
        Assert.False(wall);
    }

    [Fact]
    public void ShortStaminaFlashesAndUsesUpThePress()
    {
        ItemDrop.ItemData cultivator = Host.Item("Cultivator");
        m_player.EquipItem(cultivator);
        m_player.m_stamina = 3f;

        Frame(1f, released: true);
        m_player.m_stamina = 100f;
        // A full stamina bar on the next frame still removes nothing, because the failed press was
        // used up; the bar flashed once and no durability was spent.
        Frame(1.1f, released: false);

        Assert.True(m_planting);
        Assert.Equal(1, Hud.instance.m_staminaBarFlashes);
        Assert.Equal(100f, cultivator.m_durability);
    }

    [Theory]
    [InlineData(0.28f, true)]
    [InlineData(0.31f, false)]
    public void ReleaseWaitsForTheToolDelayWithinItsWindow(float nextFrameTime, bool removed)
    {
        m_player.EquipItem(Host.Item("Cultivator"));

        // The release frame itself removes nothing; a frame 0.18 s after the release removes the
        // planting, but one 0.21 s after it does not.
        Frame(0.1f, released: true);
        Assert.True(m_planting);
        Frame(nextFrameTime, released: false);

        Assert.Equal(removed, !m_planting);
    }
}
