/*
 * Registers nine spore and seed items with ItemManager by prefab name, each taken from
 * "rd_plantations" with "assets" as the third argument. Configurability is turned off for every
 * item.
 */
namespace Plantations;

public static class Registry_Seeds
{
	/// <summary>
	/// Every call creates all nine items again.
	/// </summary>
	public static void RegistrySeeds()
	{
		// The new Item is not stored in a variable, so any registration depends on its
		// constructor.
		new ItemManager.Item("rd_plantations", "RD_red_spore", "assets")
		{
			// Disabled turns off ItemManager configurability for this item.
			Configurable = ItemManager.Configurability.Disabled
		};
		new ItemManager.Item("rd_plantations", "RD_yellow_spore", "assets")
		{
			Configurable = ItemManager.Configurability.Disabled
		};
		new ItemManager.Item("rd_plantations", "RD_seed_dandelion", "assets")
		{
			Configurable = ItemManager.Configurability.Disabled
		};
		new ItemManager.Item("rd_plantations", "RD_seed_raspberry", "assets")
		{
			Configurable = ItemManager.Configurability.Disabled
		};
		new ItemManager.Item("rd_plantations", "RD_seed_blueberry", "assets")
		{
			Configurable = ItemManager.Configurability.Disabled
		};
		new ItemManager.Item("rd_plantations", "RD_seed_thistle", "assets")
		{
			Configurable = ItemManager.Configurability.Disabled
		};
		new ItemManager.Item("rd_plantations", "RD_seed_cloudberry", "assets")
		{
			Configurable = ItemManager.Configurability.Disabled
		};
		new ItemManager.Item("rd_plantations", "RD_seed_smokepuff", "assets")
		{
			Configurable = ItemManager.Configurability.Disabled
		};
		new ItemManager.Item("rd_plantations", "RD_seed_fiddlehead", "assets")
		{
			Configurable = ItemManager.Configurability.Disabled
		};
	}
}
