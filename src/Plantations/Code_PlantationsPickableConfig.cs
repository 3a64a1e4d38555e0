/*
 * Tunes harvestable plants from configuration as each Pickable awakes. A prefix on Pickable.Awake
 * looks up the prefab name, first among the nine planted RD_ pieces and then among their wild
 * counterparts. Planted pieces get their drop item, amount, respawn time and optional extra seed
 * drop; wild ones only get the extra seed drop, and only when that plant's vanilla-seed option is
 * on. A postfix then restarts the respawn timer for planted pieces with a positive respawn time.
 * Settings are read through delegates at each Awake, so a changed value reaches pickables that
 * awake afterwards.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;

namespace Plantations
{
	[HarmonyPatch]
	internal static class Code_PlantationsPickableConfig
	{
		/// <summary>
		/// The respawn check repeats every 10 seconds, after a first delay drawn between 1 and 2
		/// seconds for each pickable.
		/// </summary>
		private const float RespawnUpdateInterval = 10f;
		private const float RespawnInvokeMinDelay = 1f;
		private const float RespawnInvokeMaxDelay = 2f;
		/// <summary>
		/// One profile per planted piece, keyed by its exact prefab name with ordinal comparison.
		/// Each getter reads its plugin config entry when called, not when this table is built.
		/// </summary>
		private static readonly Dictionary<string, PickableProfile> ModProfilesByPiece = new Dictionary<string, PickableProfile>(StringComparer.Ordinal)
		{
			["RD_Dandelion"] = new PickableProfile
			{
				PiecePrefab = "RD_Dandelion",
				NormalDropPrefab = "Dandelion",
				ExtraDropPrefab = "RD_seed_dandelion",
				GetDropAmount = () => PlantationsPlugin.CE_RD_Dandelion_DropAmount.Value,
				GetExtraDropAmount = () => PlantationsPlugin.CE_RD_Dandelion_ExtraDropAmount.Value,
				GetExtraDropChance = () => PlantationsPlugin.CE_RD_Dandelion_ExtraDropChance.Value,
				GetRespawnTimeMinutes = () => PlantationsPlugin.CE_RD_Dandelion_RespawnTimeMinutes.Value,
				GetVanillaSeedDropEnabled = () => PlantationsPlugin.CE_RD_Dandelion_VanillaSeedDropEnabled.Value
			},
			["RD_Mushroom"] = new PickableProfile
			{
				PiecePrefab = "RD_Mushroom",
				NormalDropPrefab = "Mushroom",
				ExtraDropPrefab = "RD_red_spore",
				GetDropAmount = () => PlantationsPlugin.CE_RD_Mushroom_DropAmount.Value,
				GetExtraDropAmount = () => PlantationsPlugin.CE_RD_Mushroom_ExtraDropAmount.Value,
				GetExtraDropChance = () => PlantationsPlugin.CE_RD_Mushroom_ExtraDropChance.Value,
				GetRespawnTimeMinutes = () => PlantationsPlugin.CE_RD_Mushroom_RespawnTimeMinutes.Value,
				GetVanillaSeedDropEnabled = () => PlantationsPlugin.CE_RD_Mushroom_VanillaSeedDropEnabled.Value
			},
			["RD_Mushroom_yellow"] = new PickableProfile
			{
				PiecePrefab = "RD_Mushroom_yellow",
				NormalDropPrefab = "MushroomYellow",
				ExtraDropPrefab = "RD_yellow_spore",
				GetDropAmount = () => PlantationsPlugin.CE_RD_Mushroom_yellow_DropAmount.Value,
				GetExtraDropAmount = () => PlantationsPlugin.CE_RD_Mushroom_yellow_ExtraDropAmount.Value,
				GetExtraDropChance = () => PlantationsPlugin.CE_RD_Mushroom_yellow_ExtraDropChance.Value,
				GetRespawnTimeMinutes = () => PlantationsPlugin.CE_RD_Mushroom_yellow_RespawnTimeMinutes.Value,
				GetVanillaSeedDropEnabled = () => PlantationsPlugin.CE_RD_Mushroom_yellow_VanillaSeedDropEnabled.Value
			},
			["RD_RaspberryBush"] = new PickableProfile
			{
				PiecePrefab = "RD_RaspberryBush",
				NormalDropPrefab = "Raspberry",
				ExtraDropPrefab = "RD_seed_raspberry",
				GetDropAmount = () => PlantationsPlugin.CE_RD_RaspberryBush_DropAmount.Value,
				GetExtraDropAmount = () => PlantationsPlugin.CE_RD_RaspberryBush_ExtraDropAmount.Value,
				GetExtraDropChance = () => PlantationsPlugin.CE_RD_RaspberryBush_ExtraDropChance.Value,
				GetRespawnTimeMinutes = () => PlantationsPlugin.CE_RD_RaspberryBush_RespawnTimeMinutes.Value,
				GetVanillaSeedDropEnabled = () => PlantationsPlugin.CE_RD_RaspberryBush_VanillaSeedDropEnabled.Value
			},
			["RD_BlueberryBush"] = new PickableProfile
			{
				PiecePrefab = "RD_BlueberryBush",
				NormalDropPrefab = "Blueberries",
				ExtraDropPrefab = "RD_seed_blueberry",
				GetDropAmount = () => PlantationsPlugin.CE_RD_BlueberryBush_DropAmount.Value,
				GetExtraDropAmount = () => PlantationsPlugin.CE_RD_BlueberryBush_ExtraDropAmount.Value,
				GetExtraDropChance = () => PlantationsPlugin.CE_RD_BlueberryBush_ExtraDropChance.Value,
				GetRespawnTimeMinutes = () => PlantationsPlugin.CE_RD_BlueberryBush_RespawnTimeMinutes.Value,
				GetVanillaSeedDropEnabled = () => PlantationsPlugin.CE_RD_BlueberryBush_VanillaSeedDropEnabled.Value
			},
			["RD_thistle"] = new PickableProfile
			{
				PiecePrefab = "RD_thistle",
				NormalDropPrefab = "Thistle",
				ExtraDropPrefab = "RD_seed_thistle",
				GetDropAmount = () => PlantationsPlugin.CE_RD_thistle_DropAmount.Value,
				GetExtraDropAmount = () => PlantationsPlugin.CE_RD_thistle_ExtraDropAmount.Value,
				GetExtraDropChance = () => PlantationsPlugin.CE_RD_thistle_ExtraDropChance.Value,
				GetRespawnTimeMinutes = () => PlantationsPlugin.CE_RD_thistle_RespawnTimeMinutes.Value,
				GetVanillaSeedDropEnabled = () => PlantationsPlugin.CE_RD_thistle_VanillaSeedDropEnabled.Value
			},
			["RD_CloudberryBush"] = new PickableProfile
			{
				PiecePrefab = "RD_CloudberryBush",
				NormalDropPrefab = "Cloudberry",
				ExtraDropPrefab = "RD_seed_cloudberry",
				GetDropAmount = () => PlantationsPlugin.CE_RD_CloudberryBush_DropAmount.Value,
				GetExtraDropAmount = () => PlantationsPlugin.CE_RD_CloudberryBush_ExtraDropAmount.Value,
				GetExtraDropChance = () => PlantationsPlugin.CE_RD_CloudberryBush_ExtraDropChance.Value,
				GetRespawnTimeMinutes = () => PlantationsPlugin.CE_RD_CloudberryBush_RespawnTimeMinutes.Value,
				GetVanillaSeedDropEnabled = () => PlantationsPlugin.CE_RD_CloudberryBush_VanillaSeedDropEnabled.Value
			},
			["RD_MushroomSmokePuff"] = new PickableProfile
			{
				PiecePrefab = "RD_MushroomSmokePuff",
				NormalDropPrefab = "MushroomSmokePuff",
				ExtraDropPrefab = "RD_seed_smokepuff",
				GetDropAmount = () => PlantationsPlugin.CE_RD_MushroomSmokePuff_DropAmount.Value,
				GetExtraDropAmount = () => PlantationsPlugin.CE_RD_MushroomSmokePuff_ExtraDropAmount.Value,
				GetExtraDropChance = () => PlantationsPlugin.CE_RD_MushroomSmokePuff_ExtraDropChance.Value,
				GetRespawnTimeMinutes = () => PlantationsPlugin.CE_RD_MushroomSmokePuff_RespawnTimeMinutes.Value,
				GetVanillaSeedDropEnabled = () => PlantationsPlugin.CE_RD_MushroomSmokePuff_VanillaSeedDropEnabled.Value
			},
			["RD_Fiddlehead"] = new PickableProfile
			{
				PiecePrefab = "RD_Fiddlehead",
				NormalDropPrefab = "Fiddleheadfern",
				ExtraDropPrefab = "RD_seed_fiddlehead",
				GetDropAmount = () => PlantationsPlugin.CE_RD_Fiddlehead_DropAmount.Value,
				GetExtraDropAmount = () => PlantationsPlugin.CE_RD_Fiddlehead_ExtraDropAmount.Value,
				GetExtraDropChance = () => PlantationsPlugin.CE_RD_Fiddlehead_ExtraDropChance.Value,
				GetRespawnTimeMinutes = () => PlantationsPlugin.CE_RD_Fiddlehead_RespawnTimeMinutes.Value,
				GetVanillaSeedDropEnabled = () => PlantationsPlugin.CE_RD_Fiddlehead_VanillaSeedDropEnabled.Value
			}
		};
		/// <summary>
		/// Wild pickables reuse the planted profile of the same plant, so both share one set of
		/// settings. Each referenced key must exist in ModProfilesByPiece, or the indexer throws
		/// when this class is first initialized.
		/// </summary>
		private static readonly Dictionary<string, PickableProfile> VanillaProfilesByPiece = new Dictionary<string, PickableProfile>(StringComparer.Ordinal)
		{
			["Pickable_Dandelion"] = ModProfilesByPiece["RD_Dandelion"],
			["Pickable_Mushroom"] = ModProfilesByPiece["RD_Mushroom"],
			["Pickable_Mushroom_yellow"] = ModProfilesByPiece["RD_Mushroom_yellow"],
			["RaspberryBush"] = ModProfilesByPiece["RD_RaspberryBush"],
			["BlueberryBush"] = ModProfilesByPiece["RD_BlueberryBush"],
			["Pickable_Thistle"] = ModProfilesByPiece["RD_thistle"],
			["CloudberryBush"] = ModProfilesByPiece["RD_CloudberryBush"],
			["Pickable_SmokePuff"] = ModProfilesByPiece["RD_MushroomSmokePuff"],
			["Pickable_Fiddlehead"] = ModProfilesByPiece["RD_Fiddlehead"]
		};

		/// <summary>
		/// Prefab names plus getters for one plant's settings, filled once in the tables above.
		/// </summary>
		private sealed class PickableProfile
		{
			public string PiecePrefab;
			public string NormalDropPrefab;
			public string ExtraDropPrefab;
			public Func<int> GetDropAmount;
			public Func<int> GetExtraDropAmount;
			public Func<float> GetExtraDropChance;
			public Func<float> GetRespawnTimeMinutes;
			public Func<bool> GetVanillaSeedDropEnabled;
		}

		/// <summary>
		/// Prefers Utils.GetPrefabName and falls back to the raw object name when that comes back
		/// empty. A missing object yields an empty string, which matches no profile.
		/// </summary>
		private static string GetPieceName(GameObject obj)
		{
			if (!obj)
			{
				return string.Empty;
			}
			string prefabName = Utils.GetPrefabName(obj);
			return string.IsNullOrEmpty(prefabName) ? obj.name : prefabName;
		}

		private static bool TryGetModProfile(Pickable pickable, out PickableProfile profile)
		{
			profile = null;
			if (pickable == null || !pickable.gameObject)
			{
				return false;
			}
			return ModProfilesByPiece.TryGetValue(GetPieceName(pickable.gameObject), out profile);
		}

		private static bool TryGetVanillaProfile(Pickable pickable, out PickableProfile profile)
		{
			profile = null;
			if (pickable == null || !pickable.gameObject)
			{
				return false;
			}
			return VanillaProfilesByPiece.TryGetValue(GetPieceName(pickable.gameObject), out profile);
		}

		/// <summary>
		/// Searches ObjectDB first and ZNetScene second. Returns null for an empty name, or when
		/// neither holds the prefab or neither instance exists yet.
		/// </summary>
		private static GameObject GetPrefab(string prefabName)
		{
			if (string.IsNullOrEmpty(prefabName))
			{
				return null;
			}
			GameObject prefab = ObjectDB.instance ? ObjectDB.instance.GetItemPrefab(prefabName) : null;
			if (prefab)
			{
				return prefab;
			}
			return ZNetScene.instance ? ZNetScene.instance.GetPrefab(prefabName) : null;
		}

		/// <summary>
		/// Returns null, meaning no extra drop, when the amount is zero or less, when the clamped
		/// chance is zero, or when the seed prefab cannot be found. Otherwise it builds a single
		/// fixed-size entry. For example, amount 2 with chance 1.4 becomes chance 1 and a stack of
		/// exactly 2.
		/// </summary>
		private static DropTable BuildExtraDropTable(PickableProfile profile)
		{
			int dropAmount = profile.GetExtraDropAmount();
			if (dropAmount <= 0)
			{
				return null;
			}

			float chance = Mathf.Clamp01(profile.GetExtraDropChance());
			if (chance <= 0f)
			{
				return null;
			}

			GameObject extraDropPrefab = GetPrefab(profile.ExtraDropPrefab);
			if (!extraDropPrefab)
			{
				return null;
			}

			return new DropTable
			{
				m_dropMin = 1,
				m_dropMax = 1,
				m_dropChance = chance,
				m_oneOfEach = false,
				m_drops = new List<DropTable.DropData>
				{
					new DropTable.DropData
					{
						m_item = extraDropPrefab,
						m_stackMin = dropAmount,
						m_stackMax = dropAmount,
						m_weight = 1f,
						m_dontScale = false
					}
				}
			};
		}

		/// <summary>
		/// With the option off, the pickable's existing extra drops stay untouched. With it on,
		/// they are replaced by the built table, which is null when the seed amount or chance is
		/// zero.
		/// </summary>
		private static void ApplyExtraDropsOnly(Pickable pickable, PickableProfile profile)
		{
			if (!profile.GetVanillaSeedDropEnabled())
			{
				return;
			}
			pickable.m_extraDrops = BuildExtraDropTable(profile);
		}

		/// <summary>
		/// A missing drop prefab keeps the existing item. Amounts below 1 become 1, and negative
		/// respawn times become 0. For example, -5 becomes 0, and the postfix then skips the timer
		/// restart.
		/// </summary>
		private static void ApplyFullModConfig(Pickable pickable, PickableProfile profile)
		{
			GameObject normalDropPrefab = GetPrefab(profile.NormalDropPrefab);
			if (normalDropPrefab)
			{
				pickable.m_itemPrefab = normalDropPrefab;
			}

			int dropAmount = profile.GetDropAmount();
			pickable.m_amount = dropAmount < 1 ? 1 : dropAmount;

			float respawnTime = profile.GetRespawnTimeMinutes();
			pickable.m_respawnTimeMinutes = respawnTime < 0f ? 0f : respawnTime;

			pickable.m_extraDrops = BuildExtraDropTable(profile);
		}

		[HarmonyPrefix]
		[HarmonyPatch(typeof(Pickable), "Awake")]
		private static void Pickable_Awake_Prefix(Pickable __instance)
		{
			if (TryGetModProfile(__instance, out PickableProfile modProfile))
			{
				ApplyFullModConfig(__instance, modProfile);
				return;
			}
			if (TryGetVanillaProfile(__instance, out PickableProfile vanillaProfile))
			{
				ApplyExtraDropsOnly(__instance, vanillaProfile);
				return;
			}
		}

		[HarmonyPatch(typeof(Pickable), "Awake")]
		[HarmonyPostfix]
		private static void Pickable_Awake_Postfix(Pickable __instance)
		{
			if (!TryGetModProfile(__instance, out PickableProfile _))
			{
				return;
			}
			if (__instance.m_respawnTimeMinutes <= 0f)
			{
				return;
			}

			// Cancelling first means any UpdateRespawn already scheduled on this component is
			// replaced rather than doubled.
			__instance.CancelInvoke("UpdateRespawn");
			__instance.InvokeRepeating("UpdateRespawn", UnityEngine.Random.Range(RespawnInvokeMinDelay, RespawnInvokeMaxDelay), RespawnUpdateInterval);
		}
	}
}
