/*
 * Registers the nine planted wild plants as Cultivator build pieces in the "Silvestres" category,
 * each loaded from the rd_plantations bundle and costing one of its own seeds or spores. These
 * prefab names are the same ones Code_PlantationsCultivatorRemoveOnly guards and
 * Code_PlantationsPickableConfig configures. Each cost item is also the extra drop in that plant's
 * profile, so picking a plant can yield what is needed to plant it again. RegistryPlantations has
 * to run for any of these pieces to be placeable.
 */
using HarmonyLib;
using UnityEngine;

namespace Plantations
{
    //*   Registro de construcciones  *//
    // * Construcciones principales  *//

    internal static class Registry_Plantations
	{
        /// <summary>
        /// Each block loads a prefab, binds it to the Cultivator, sets the category, clears
        /// admin-only, sets NoConfig, adds the cost, and registers the prefab for the
        /// UseUnityShader material swap.
        /// </summary>
        public static void RegistryPlantations()
		{
			// The second argument must match both the prefab name inside the bundle and the keys
			// used by the two patch classes. Renaming it here alone breaks the remove guard and
			// the drop settings for that plant.
			PieceManager.BuildPiece pieceRD_Dandelion = new PieceManager.BuildPiece("rd_plantations", "RD_Dandelion", "assets");
			pieceRD_Dandelion.Tool.Add("Cultivator");
			pieceRD_Dandelion.Category.Set("Silvestres");
			pieceRD_Dandelion.SpecialProperties.AdminOnly = false;
			pieceRD_Dandelion.SpecialProperties.NoConfig = true;
			// The cost is one unit. The true flag is PieceManager's recover argument, so removing
			// the plant returns the seed.
			pieceRD_Dandelion.RequiredItems.Add("RD_seed_dandelion", 1, true);
			PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(pieceRD_Dandelion.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

			PieceManager.BuildPiece pieceRD_Mushroom = new PieceManager.BuildPiece("rd_plantations", "RD_Mushroom", "assets");
			// CraftingTable.None means no crafting station is needed nearby to place the piece.
			pieceRD_Mushroom.Crafting.Set(PieceManager.CraftingTable.None);
			pieceRD_Mushroom.Tool.Add("Cultivator");
			pieceRD_Mushroom.Category.Set("Silvestres");
			pieceRD_Mushroom.SpecialProperties.AdminOnly = false;
			pieceRD_Mushroom.SpecialProperties.NoConfig = true;
			pieceRD_Mushroom.RequiredItems.Add("RD_red_spore", 1, true);
			PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(pieceRD_Mushroom.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

			PieceManager.BuildPiece pieceRD_Mushroom_yellow = new PieceManager.BuildPiece("rd_plantations", "RD_Mushroom_yellow", "assets");
			pieceRD_Mushroom_yellow.Crafting.Set(PieceManager.CraftingTable.None);
			pieceRD_Mushroom_yellow.Tool.Add("Cultivator");
			pieceRD_Mushroom_yellow.Category.Set("Silvestres");
			pieceRD_Mushroom_yellow.SpecialProperties.AdminOnly = false;
			pieceRD_Mushroom_yellow.SpecialProperties.NoConfig = true;
			pieceRD_Mushroom_yellow.RequiredItems.Add("RD_yellow_spore", 1, true);
			PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(pieceRD_Mushroom_yellow.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

			PieceManager.BuildPiece pieceRD_RaspberryBush = new PieceManager.BuildPiece("rd_plantations", "RD_RaspberryBush", "assets");
			pieceRD_RaspberryBush.Crafting.Set(PieceManager.CraftingTable.None);
			pieceRD_RaspberryBush.Tool.Add("Cultivator");
			pieceRD_RaspberryBush.Category.Set("Silvestres");
			pieceRD_RaspberryBush.SpecialProperties.AdminOnly = false;
			pieceRD_RaspberryBush.SpecialProperties.NoConfig = true;
			pieceRD_RaspberryBush.RequiredItems.Add("RD_seed_raspberry", 1, true);
			PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(pieceRD_RaspberryBush.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

			PieceManager.BuildPiece pieceRD_BlueberryBush = new PieceManager.BuildPiece("rd_plantations", "RD_BlueberryBush", "assets");
			pieceRD_BlueberryBush.Crafting.Set(PieceManager.CraftingTable.None);
			pieceRD_BlueberryBush.Tool.Add("Cultivator");
			pieceRD_BlueberryBush.Category.Set("Silvestres");
			pieceRD_BlueberryBush.SpecialProperties.AdminOnly = false;
			pieceRD_BlueberryBush.SpecialProperties.NoConfig = true;
			pieceRD_BlueberryBush.RequiredItems.Add("RD_seed_blueberry", 1, true);
			PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(pieceRD_BlueberryBush.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // The prefab name is lowercase "RD_thistle", as in the config tables; their lookups
            // and hashes are case-sensitive, so the spelling must stay identical everywhere.
            PieceManager.BuildPiece pieceRD_Thistle = new PieceManager.BuildPiece("rd_plantations", "RD_thistle", "assets");
            pieceRD_Thistle.Crafting.Set(PieceManager.CraftingTable.None);
            pieceRD_Thistle.Tool.Add("Cultivator");
            pieceRD_Thistle.Category.Set("Silvestres");
            pieceRD_Thistle.SpecialProperties.AdminOnly = false;
            pieceRD_Thistle.SpecialProperties.NoConfig = true;
            pieceRD_Thistle.RequiredItems.Add("RD_seed_thistle", 1, true);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(pieceRD_Thistle.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

			PieceManager.BuildPiece pieceRD_CloudberryBush = new PieceManager.BuildPiece("rd_plantations", "RD_CloudberryBush", "assets");
			pieceRD_CloudberryBush.Crafting.Set(PieceManager.CraftingTable.None);
			pieceRD_CloudberryBush.Tool.Add("Cultivator");
			pieceRD_CloudberryBush.Category.Set("Silvestres");
			pieceRD_CloudberryBush.SpecialProperties.AdminOnly = false;
			pieceRD_CloudberryBush.SpecialProperties.NoConfig = true;
			pieceRD_CloudberryBush.RequiredItems.Add("RD_seed_cloudberry", 1, true);
			PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(pieceRD_CloudberryBush.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            PieceManager.BuildPiece pieceRD_MushroomSmokePuff = new PieceManager.BuildPiece("rd_plantations", "RD_MushroomSmokePuff", "assets");
            pieceRD_MushroomSmokePuff.Crafting.Set(PieceManager.CraftingTable.None);
            pieceRD_MushroomSmokePuff.Tool.Add("Cultivator");
            pieceRD_MushroomSmokePuff.Category.Set("Silvestres");
            pieceRD_MushroomSmokePuff.SpecialProperties.AdminOnly = false;
            pieceRD_MushroomSmokePuff.SpecialProperties.NoConfig = true;
            pieceRD_MushroomSmokePuff.RequiredItems.Add("RD_seed_smokepuff", 1, true);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(pieceRD_MushroomSmokePuff.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // A tenth plant would need a block here, plus entries in AllowedPieceHashes and
            // ModProfilesByPiece, and in VanillaProfilesByPiece if it has a wild counterpart.
            PieceManager.BuildPiece pieceRD_Fiddlehead = new PieceManager.BuildPiece("rd_plantations", "RD_Fiddlehead", "assets");
            pieceRD_Fiddlehead.Crafting.Set(PieceManager.CraftingTable.None);
            pieceRD_Fiddlehead.Tool.Add("Cultivator");
            pieceRD_Fiddlehead.Category.Set("Silvestres");
            pieceRD_Fiddlehead.SpecialProperties.AdminOnly = false;
            pieceRD_Fiddlehead.SpecialProperties.NoConfig = true;
            pieceRD_Fiddlehead.RequiredItems.Add("RD_seed_fiddlehead", 1, true);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(pieceRD_Fiddlehead.Prefab, PieceManager.MaterialReplacer.ShaderType.UseUnityShader);
        }
    }
}
