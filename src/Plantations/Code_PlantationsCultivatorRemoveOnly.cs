/*
 * Lets the Cultivator remove this mod's planted wild plants and blocks every other tool from
 * removing them. A postfix on Player.UpdatePlacement runs its own removal sequence while the
 * Cultivator is held in place mode. A prefix on Player.RemovePiece refuses the removal when the
 * aimed-at piece is a tracked plant and the right hand holds anything else. Both patches find
 * their target with the same camera raycast, and they recognise plants by a stable hash of the
 * prefab name (with "(Clone)" trimmed) checked against a fixed set. Private Player fields and
 * methods are reached through cached Harmony field refs and delegates.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;

namespace Plantations
{
	[HarmonyPatch]
	internal static class Code_PlantationsCultivatorRemoveOnly
	{
		private const string CultivatorPrefabName = "Cultivator";
		private const string CloneSuffix = "(Clone)";
		private const float RemoveWindow = 0.2f;
		private const float RemoveRayDistance = 50f;
		private const float TerrainModifierSearchRange = 2.5f;
		/// <summary>
		/// Returns 0 for a null or empty name. The cache is keyed by the untrimmed name, so
		/// "RD_Dandelion(Clone)" and "RD_Dandelion" are stored as two entries that share one hash.
		/// </summary>
		private static int GetPrefabNameStableHash(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return 0;
			}

			if (NameHashCache.TryGetValue(name, out int cachedHash))
			{
				return cachedHash;
			}

			string trimmedName = name.EndsWith(CloneSuffix, StringComparison.Ordinal) ? name.Substring(0, name.Length - CloneSuffix.Length) : name;
			int stableHash = trimmedName.GetStableHashCode();
			NameHashCache[name] = stableHash;
			return stableHash;
		}

		private static bool IsTrackedPlantPiece(Piece piece)
		{
			if (!piece)
			{
				return false;
			}

			return AllowedPieceHashes.Contains(GetPrefabNameStableHash(piece.gameObject.name));
		}

		private static bool IsCultivator(ItemDrop.ItemData item)
		{
			if (item == null || item.m_dropPrefab == null)
			{
				return false;
			}

			return Utils.GetPrefabName(item.m_dropPrefab) == CultivatorPrefabName;
		}

		/// <summary>
		/// Casts from the camera, not the player's eye, for up to 50 units against the player's
		/// remove ray mask. It then rejects hits at or beyond the player's place distance, measured
		/// from the eye. A terrain hit with no Piece among its parents falls back to the nearest
		/// terrain-modifier piece within 2.5 units.
		/// </summary>
		private static bool TryGetRemoveTarget(Player player, out Piece piece)
		{
			piece = null;
			if (player == null || GameCamera.instance == null || player.m_eye == null)
			{
				return false;
			}

			if (!Physics.Raycast(GameCamera.instance.transform.position, GameCamera.instance.transform.forward, out RaycastHit hitInfo, RemoveRayDistance, player.m_removeRayMask))
			{
				return false;
			}

			if (Vector3.Distance(hitInfo.point, player.m_eye.position) >= player.m_maxPlaceDistance)
			{
				return false;
			}

			piece = hitInfo.collider.GetComponentInParent<Piece>();
			if (!piece && hitInfo.collider.GetComponent<Heightmap>())
			{
				piece = TerrainModifier.FindClosestModifierPieceInRange(hitInfo.point, TerrainModifierSearchRange);
			}

			return piece != null;
		}
		
		[HarmonyPostfix]
		[HarmonyPatch(typeof(Player), "UpdatePlacement")]
		private static void Player_UpdatePlacement_Postfix(Player __instance, bool takeInput)
		{
			if (__instance == null || !takeInput)
			{
				return;
			}
			if (!__instance.InPlaceMode() || __instance.IsDead())
			{
				return;
			}

			ItemDrop.ItemData rightItem = __instance.GetRightItem();
			if (!IsCultivator(rightItem))
			{
				return;
			}

			if (!TryGetRemoveTarget(__instance, out Piece piece))
			{
				return;
			}
			if (!IsTrackedPlantPiece(piece))
			{
				return;
			}

			// Releasing Remove stamps the press time. The next two checks require that stamp to be
			// under 0.2 seconds old, and require the player's remove delay to have passed since
			// the last tool use.
			if (ZInput.GetButtonUp("Remove") || ZInput.GetButtonUp("JoyRemove"))
			{
				RemovePressedTimeRef(__instance) = Time.time;
			}

			if (Time.time - RemovePressedTimeRef(__instance) >= RemoveWindow)
			{
				return;
			}
			if (Time.time - LastToolUseTimeRef(__instance) <= RemoveDelayRef(__instance))
			{
				return;
			}

			// Clearing the stamp before the stamina check means one press yields at most one
			// attempt, even when stamina is short.
			RemovePressedTimeRef(__instance) = -9999f;
			// Stamina is checked against the tool's attack stamina, while GetBuildStamina decides
			// what is actually spent below.
			if (!__instance.HaveStamina(rightItem.m_shared.m_attack.m_attackStamina))
			{
				Hud.instance.StaminaBarEmptyFlash();
				return;
			}

			// A false result skips every cost: no cooldown stamp, stamina, debt, durability or
			// effect. The prefix lets this call through because the Cultivator is held.
			if (!RemovePieceMethod(__instance))
			{
				return;
			}

			LastToolUseTimeRef(__instance) = Time.time;
			__instance.AddNoise(RemoveRayDistance);
			__instance.UseStamina(GetBuildStaminaMethod(__instance));
			// The debt counter only grows while the build-piece table has a skill, and it stops at
			// 20.
			if (__instance.m_buildPieces.m_skill != Skills.SkillType.None && BuildRemoveDebtRef(__instance) < 20)
			{
				BuildRemoveDebtRef(__instance) += 1;
			}

			if (rightItem.m_shared.m_useDurability)
			{
				rightItem.m_durability -= GetPlaceDurabilityMethod(__instance, rightItem);
			}
			rightItem.m_shared.m_destroyEffect.Create(piece.transform.position, Quaternion.identity, null);
		}

		[HarmonyPrefix]
		[HarmonyPatch(typeof(Player), "RemovePiece")]
		private static bool Player_RemovePiece_Prefix(Player __instance, ref bool __result)
		{
			if (__instance == null)
			{
				return true;
			}
			if (!TryGetRemoveTarget(__instance, out Piece piece))
			{
				return true;
			}
			if (!IsTrackedPlantPiece(piece))
			{
				return true;
			}

			if (IsCultivator(__instance.GetRightItem()))
			{
				return true;
			}

			__result = false;
			return false;
		}

		/// <summary>
		/// Hashes of the planted piece prefabs that only the Cultivator may remove. They must match
		/// the names registered in Registry_Plantations.
		/// </summary>
		private static readonly HashSet<int> AllowedPieceHashes = new HashSet<int>
		{
			"RD_Dandelion".GetStableHashCode(),
			"RD_Mushroom".GetStableHashCode(),
			"RD_Mushroom_yellow".GetStableHashCode(),
			"RD_RaspberryBush".GetStableHashCode(),
			"RD_BlueberryBush".GetStableHashCode(),
			"RD_thistle".GetStableHashCode(),
			"RD_CloudberryBush".GetStableHashCode(),
			"RD_MushroomSmokePuff".GetStableHashCode(),
			"RD_Fiddlehead".GetStableHashCode()
		};
		private static readonly Dictionary<string, int> NameHashCache = new Dictionary<string, int>(32);
		private static readonly AccessTools.FieldRef<Player, float> RemovePressedTimeRef = AccessTools.FieldRefAccess<Player, float>("m_removePressedTime");
		private static readonly AccessTools.FieldRef<Player, float> LastToolUseTimeRef = AccessTools.FieldRefAccess<Player, float>("m_lastToolUseTime");
		private static readonly AccessTools.FieldRef<Player, float> RemoveDelayRef = AccessTools.FieldRefAccess<Player, float>("m_removeDelay");
		private static readonly AccessTools.FieldRef<Player, int> BuildRemoveDebtRef = AccessTools.FieldRefAccess<Player, int>("m_buildRemoveDebt");
		private static readonly Func<Player, bool> RemovePieceMethod = AccessTools.MethodDelegate<Func<Player, bool>>(AccessTools.DeclaredMethod(typeof(Player), "RemovePiece"));
		private static readonly Func<Player, float> GetBuildStaminaMethod = AccessTools.MethodDelegate<Func<Player, float>>(AccessTools.DeclaredMethod(typeof(Player), "GetBuildStamina"));
		private static readonly Func<Player, ItemDrop.ItemData, float> GetPlaceDurabilityMethod = AccessTools.MethodDelegate<Func<Player, ItemDrop.ItemData, float>>(AccessTools.DeclaredMethod(typeof(Player), "GetPlaceDurability"));
	}
}
