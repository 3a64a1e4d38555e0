// Stand-in for the game's items, pieces, drop tables and effects (the game is the host program and is not
// rebuilt): only the members that the mod and the ItemManager and PieceManager replacements use.
using System.Collections.Generic;
using UnityEngine;

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new();

    public class ItemData
    {
        public GameObject m_dropPrefab;
        public SharedData m_shared = new();
        public float m_durability;

        public class SharedData
        {
            public string m_name;
            public Attack m_attack = new();
            public bool m_useDurability;
            public EffectList m_destroyEffect = new();
            public PieceTable m_buildPieces;
        }
    }
}

public class Attack
{
    public float m_attackStamina;
}

/// <summary>Effects are not drawn: each creation is recorded where it happens.</summary>
public class EffectList
{
    public readonly List<Vector3> m_createdAt = new();

    public void Create(Vector3 basePos, Quaternion baseRot, Transform baseParent) => m_createdAt.Add(basePos);
}

public class DropTable
{
    public List<DropData> m_drops = new();
    public int m_dropMin = 1;
    public int m_dropMax = 1;
    public float m_dropChance = 1f;
    public bool m_oneOfEach;

    public struct DropData
    {
        public GameObject m_item;
        public int m_stackMin;
        public int m_stackMax;
        public float m_weight;
        public bool m_dontScale;
    }
}

public class Piece : MonoBehaviour
{
    public string m_category;
    public CraftingStation m_craftingStation;
    public Requirement[] m_resources = new Requirement[0];

    public class Requirement
    {
        public ItemDrop m_resItem;
        public int m_amount;
        public bool m_recover;
    }
}

public class CraftingStation : MonoBehaviour
{
}

public class PieceTable
{
    public List<GameObject> m_pieces = new();
    public Skills.SkillType m_skill;
    public bool m_canRemovePieces = true;
}

public class Skills
{
    public enum SkillType
    {
        None,
        Farming
    }
}
