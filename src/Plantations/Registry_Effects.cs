/*
 * Registers seven effect prefabs from the rd_plantations bundle through ItemManager.PrefabManager,
 * each with the "assets" argument. RegistryEffects must run for any of them to be registered.
 */
namespace Plantations
{
	public static class Registry_Effects
	{
		public static void RegistryEffects()
		{
			ItemManager.PrefabManager.RegisterPrefab("rd_plantations", "vfx_Place_smallitem_rd_plantations", "assets");
			ItemManager.PrefabManager.RegisterPrefab("rd_plantations", "sfx_build_cultivator_rd_plantations", "assets");
			ItemManager.PrefabManager.RegisterPrefab("rd_plantations", "vfx_bush_destroyed_rd_plantations", "assets");
			ItemManager.PrefabManager.RegisterPrefab("rd_plantations", "vfx_bush_leaf_puff_rd_plantations", "assets");
			ItemManager.PrefabManager.RegisterPrefab("rd_plantations", "sfx_bush_hit_rd_plantations", "assets");
            ItemManager.PrefabManager.RegisterPrefab("rd_plantations", "sfx_pickable_pick_rd_plantations", "assets");
            ItemManager.PrefabManager.RegisterPrefab("rd_plantations", "vfx_pickable_pick_rd_plantations", "assets");
        }
    }
}
