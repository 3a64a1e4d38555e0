// Stand-in for the game's player (the game is the host program and is not rebuilt): build mode with the
// game's own removal of a piece, for a tool whose piece table can remove pieces, and the members that the
// mod binds by name. Patched methods are never inlined.
using System.Runtime.CompilerServices;
using UnityEngine;

public class Player : MonoBehaviour
{
    private const float BuildStamina = 10f;
    private const float PlaceDurability = 1f;
    private const float RemoveWindow = 0.2f;
    public Transform m_eye;
    public int m_removeRayMask;
    public float m_maxPlaceDistance = 5f;
    public PieceTable m_buildPieces;
    public float m_stamina = 100f;
    private ItemDrop.ItemData m_rightItem;
    private float m_removePressedTime = -9999f;
    private float m_lastToolUseTime;
    private float m_removeDelay = 0.25f;
#pragma warning disable CS0169 // read and written by the mod, by name
    private int m_buildRemoveDebt;
#pragma warning restore CS0169

    /// <summary>Holds the item in the right hand; a tool with build pieces puts the player in build mode.</summary>
    public void EquipItem(ItemDrop.ItemData item)
    {
        m_rightItem = item;
        m_buildPieces = item.m_shared.m_buildPieces;
    }

    public ItemDrop.ItemData GetRightItem() => m_rightItem;

    public bool InPlaceMode() => m_buildPieces != null;

    public bool IsDead() => false;

    public bool HaveStamina(float amount) => m_stamina >= amount;

    public void UseStamina(float amount) => m_stamina -= amount;

    public void AddNoise(float range)
    {
    }

    private float GetBuildStamina() => BuildStamina;

    private float GetPlaceDurability(ItemDrop.ItemData item) => PlaceDurability;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdatePlacement(bool takeInput)
    {
        if (!takeInput || !InPlaceMode() || !m_buildPieces.m_canRemovePieces)
        {
            return;
        }
        if (ZInput.GetButtonUp("Remove"))
        {
            m_removePressedTime = Time.time;
        }
        if (Time.time - m_removePressedTime >= RemoveWindow || Time.time - m_lastToolUseTime <= m_removeDelay)
        {
            return;
        }
        m_removePressedTime = -9999f;
        if (!HaveStamina(GetBuildStamina()))
        {
            Hud.instance.StaminaBarEmptyFlash();
        }
        else if (RemovePiece())
        {
            m_lastToolUseTime = Time.time;
            UseStamina(GetBuildStamina());
        }
    }

    /// <summary>Removes the piece under the camera's ray within place distance.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool RemovePiece()
    {
        if (!Physics.Raycast(GameCamera.instance.transform.position, GameCamera.instance.transform.forward, out RaycastHit hit, 50f, m_removeRayMask)
            || Vector3.Distance(hit.point, m_eye.position) >= m_maxPlaceDistance)
        {
            return false;
        }
        Piece piece = hit.collider.GetComponentInParent<Piece>();
        if (!piece)
        {
            return false;
        }
        ZNetScene.instance.Destroy(piece.gameObject);
        return true;
    }
}
