/*
 * Sets the mod up in one pass when the host wakes the plug-in. Nine plantings each get a config
 * section of five entries, kept in static fields for other code to read, and one General switch
 * covers the timer on every plant. Two English text keys follow, then the seed, planting and
 * effect registries run, and the Harmony patches are applied last. The static entries stay null
 * until Awake has run.
 */
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;

namespace Plantations
{
	/// <summary>
	/// The mod's start: binds the config that the Code_* patches read, registers the seeds, plantings and
	/// effects, adds the English text of the timer lines and applies the Harmony patches.
	/// </summary>
	[BepInPlugin(ModGUID, ModName, ModVersion)]
	public class PlantationsPlugin : BaseUnityPlugin
	{
		/// <summary>
		/// Also used as the Harmony instance id in Awake, so the patches applied there are grouped
		/// under this id.
		/// </summary>
		private const string ModGUID = "RD.Plantations";
		private const string ModName = "Plantations";
		private const string ModVersion = "1.0.0";

		/// <summary>
		/// Each planting has five entries (two ints, two floats and one bool), filled only by
		/// BindPiece through its out parameters; the part after CE_ matches the config section
		/// name.
		/// </summary>
		public static ConfigEntry<int> CE_RD_Dandelion_DropAmount, CE_RD_Dandelion_ExtraDropAmount;
		public static ConfigEntry<float> CE_RD_Dandelion_ExtraDropChance, CE_RD_Dandelion_RespawnTimeMinutes;
		public static ConfigEntry<bool> CE_RD_Dandelion_VanillaSeedDropEnabled;
		public static ConfigEntry<int> CE_RD_Mushroom_DropAmount, CE_RD_Mushroom_ExtraDropAmount;
		public static ConfigEntry<float> CE_RD_Mushroom_ExtraDropChance, CE_RD_Mushroom_RespawnTimeMinutes;
		public static ConfigEntry<bool> CE_RD_Mushroom_VanillaSeedDropEnabled;
		public static ConfigEntry<int> CE_RD_Mushroom_yellow_DropAmount, CE_RD_Mushroom_yellow_ExtraDropAmount;
		public static ConfigEntry<float> CE_RD_Mushroom_yellow_ExtraDropChance, CE_RD_Mushroom_yellow_RespawnTimeMinutes;
		public static ConfigEntry<bool> CE_RD_Mushroom_yellow_VanillaSeedDropEnabled;
		public static ConfigEntry<int> CE_RD_RaspberryBush_DropAmount, CE_RD_RaspberryBush_ExtraDropAmount;
		public static ConfigEntry<float> CE_RD_RaspberryBush_ExtraDropChance, CE_RD_RaspberryBush_RespawnTimeMinutes;
		public static ConfigEntry<bool> CE_RD_RaspberryBush_VanillaSeedDropEnabled;
		public static ConfigEntry<int> CE_RD_BlueberryBush_DropAmount, CE_RD_BlueberryBush_ExtraDropAmount;
		public static ConfigEntry<float> CE_RD_BlueberryBush_ExtraDropChance, CE_RD_BlueberryBush_RespawnTimeMinutes;
		public static ConfigEntry<bool> CE_RD_BlueberryBush_VanillaSeedDropEnabled;
		public static ConfigEntry<int> CE_RD_thistle_DropAmount, CE_RD_thistle_ExtraDropAmount;
		public static ConfigEntry<float> CE_RD_thistle_ExtraDropChance, CE_RD_thistle_RespawnTimeMinutes;
		public static ConfigEntry<bool> CE_RD_thistle_VanillaSeedDropEnabled;
		public static ConfigEntry<int> CE_RD_CloudberryBush_DropAmount, CE_RD_CloudberryBush_ExtraDropAmount;
		public static ConfigEntry<float> CE_RD_CloudberryBush_ExtraDropChance, CE_RD_CloudberryBush_RespawnTimeMinutes;
		public static ConfigEntry<bool> CE_RD_CloudberryBush_VanillaSeedDropEnabled;
		public static ConfigEntry<int> CE_RD_MushroomSmokePuff_DropAmount, CE_RD_MushroomSmokePuff_ExtraDropAmount;
		public static ConfigEntry<float> CE_RD_MushroomSmokePuff_ExtraDropChance, CE_RD_MushroomSmokePuff_RespawnTimeMinutes;
		public static ConfigEntry<bool> CE_RD_MushroomSmokePuff_VanillaSeedDropEnabled;
		public static ConfigEntry<int> CE_RD_Fiddlehead_DropAmount, CE_RD_Fiddlehead_ExtraDropAmount;
		public static ConfigEntry<float> CE_RD_Fiddlehead_ExtraDropChance, CE_RD_Fiddlehead_RespawnTimeMinutes;
		public static ConfigEntry<bool> CE_RD_Fiddlehead_VanillaSeedDropEnabled;
		/// <summary>
		/// The only entry outside the per-planting sections; it is bound under General in Awake.
		/// </summary>
		public static ConfigEntry<bool> CE_VanillaPlantTimerUI_Enabled;

		/// <summary>
		/// The config is bound first, so the statics are set before the registries run and before
		/// any patch is applied; PatchAll comes after the registries.
		/// </summary>
		private void Awake()
		{
			BindPiece("RD_Dandelion", out CE_RD_Dandelion_DropAmount, out CE_RD_Dandelion_ExtraDropAmount, out CE_RD_Dandelion_ExtraDropChance, out CE_RD_Dandelion_RespawnTimeMinutes, out CE_RD_Dandelion_VanillaSeedDropEnabled);
			BindPiece("RD_Mushroom", out CE_RD_Mushroom_DropAmount, out CE_RD_Mushroom_ExtraDropAmount, out CE_RD_Mushroom_ExtraDropChance, out CE_RD_Mushroom_RespawnTimeMinutes, out CE_RD_Mushroom_VanillaSeedDropEnabled);
			BindPiece("RD_Mushroom_yellow", out CE_RD_Mushroom_yellow_DropAmount, out CE_RD_Mushroom_yellow_ExtraDropAmount, out CE_RD_Mushroom_yellow_ExtraDropChance, out CE_RD_Mushroom_yellow_RespawnTimeMinutes, out CE_RD_Mushroom_yellow_VanillaSeedDropEnabled);
			BindPiece("RD_RaspberryBush", out CE_RD_RaspberryBush_DropAmount, out CE_RD_RaspberryBush_ExtraDropAmount, out CE_RD_RaspberryBush_ExtraDropChance, out CE_RD_RaspberryBush_RespawnTimeMinutes, out CE_RD_RaspberryBush_VanillaSeedDropEnabled);
			BindPiece("RD_BlueberryBush", out CE_RD_BlueberryBush_DropAmount, out CE_RD_BlueberryBush_ExtraDropAmount, out CE_RD_BlueberryBush_ExtraDropChance, out CE_RD_BlueberryBush_RespawnTimeMinutes, out CE_RD_BlueberryBush_VanillaSeedDropEnabled);
			BindPiece("RD_thistle", out CE_RD_thistle_DropAmount, out CE_RD_thistle_ExtraDropAmount, out CE_RD_thistle_ExtraDropChance, out CE_RD_thistle_RespawnTimeMinutes, out CE_RD_thistle_VanillaSeedDropEnabled);
			BindPiece("RD_CloudberryBush", out CE_RD_CloudberryBush_DropAmount, out CE_RD_CloudberryBush_ExtraDropAmount, out CE_RD_CloudberryBush_ExtraDropChance, out CE_RD_CloudberryBush_RespawnTimeMinutes, out CE_RD_CloudberryBush_VanillaSeedDropEnabled);
			BindPiece("RD_MushroomSmokePuff", out CE_RD_MushroomSmokePuff_DropAmount, out CE_RD_MushroomSmokePuff_ExtraDropAmount, out CE_RD_MushroomSmokePuff_ExtraDropChance, out CE_RD_MushroomSmokePuff_RespawnTimeMinutes, out CE_RD_MushroomSmokePuff_VanillaSeedDropEnabled);
			BindPiece("RD_Fiddlehead", out CE_RD_Fiddlehead_DropAmount, out CE_RD_Fiddlehead_ExtraDropAmount, out CE_RD_Fiddlehead_ExtraDropChance, out CE_RD_Fiddlehead_RespawnTimeMinutes, out CE_RD_Fiddlehead_VanillaSeedDropEnabled);
			// Off by default, so nothing changes for plants other than the plantings until a user
			// turns it on.
			CE_VanillaPlantTimerUI_Enabled = Config.Bind("General", "VanillaPlantTimerUI_Enabled", false, "Shows the growth timer on every plant, not only on the plantings.");

			// Keys are added without the leading $; text that names them as $ve_plantation_ready
			// is swapped for this text when localized.
			Localization.instance.AddWord("ve_plantation_ready", "Ready to harvest");
			// The {0} is a composite-format slot, left for a value to be put in by string.Format
			// or similar.
			Localization.instance.AddWord("ve_plantation_ready_in", "Ready in {0}");

			// Runs the three registries in this fixed order, all before any patch is applied.
			Registry_Seeds.RegistrySeeds();
			Registry_Plantations.RegistryPlantations();
			Registry_Effects.RegistryEffects();
			// PatchAll finds every [HarmonyPatch] class in this assembly and applies it under the
			// ModGUID id.
			new Harmony(ModGUID).PatchAll();
		}

		/// <summary>
		/// One section per planting, named like its piece.
		/// </summary>
		private void BindPiece(string piece, out ConfigEntry<int> dropAmount, out ConfigEntry<int> extraDropAmount, out ConfigEntry<float> extraDropChance, out ConfigEntry<float> respawnTimeMinutes, out ConfigEntry<bool> vanillaSeedDropEnabled)
		{
			// Bind gives back the stored entry when the section and key already exist, so a value
			// a user has saved outlives these defaults.
			dropAmount = Config.Bind(piece, "DropAmount", 1, "Items the planting yields per pick (at least 1).");
			extraDropAmount = Config.Bind(piece, "ExtraDropAmount", 1, "Seeds or spores in the extra drop (0 for none).");
			// With 0.25, on average one pick in four yields the extra drop.
			extraDropChance = Config.Bind(piece, "ExtraDropChance", 0.25f, "Chance of the extra seed or spore drop, from 0 to 1.");
			// A float, so fractions of a minute are allowed; the default is one hour per regrowth.
			respawnTimeMinutes = Config.Bind(piece, "RespawnTimeMinutes", 60f, "Minutes the planting takes to regrow after a pick.");
			// On by default, so wild pickables of these kinds give the extra drop too unless a
			// user turns it off.
			vanillaSeedDropEnabled = Config.Bind(piece, "VanillaSeedDropEnabled", true, "The wild pickable of the same kind drops the extra seed or spore too.");
		}
	}
}
