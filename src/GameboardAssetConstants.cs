/*
 * Holds compile-time constants that name gameboard assets and build their load paths, along with
 * two object pool category keys, two tuning-data paths and one timing value. Each asset path is
 * made by joining a folder root with the matching NAME constant, so a name and its path stay in
 * step. Because every operand is const, each joined path is a constant expression, and referencing
 * code receives the finished string. C# embeds const values into the assemblies that use them, so
 * code that reads these values must be rebuilt after any value changes. Most assets sit under one
 * of three roots: base, quest, or common to both.
 */
using UnityEngine;

/// <summary>
/// Every member is const and is read through the type name, so an instance of this class holds no
/// state.
/// </summary>
public class GameboardAssetConstants {

	// Base Particle Effects
	public const string BASE_OBJECT_POOL_CATEGORY = "base";
	/// <summary>
	/// The trailing slash lets a bare name be appended directly, with no separator needed between
	/// the root and the name.
	/// </summary>
	public const string ASSETS_BASE_PATH_ROOT = "assets_base/";

	public const string BASE_TAP_FEEDBACK_ASSET_NAME = "BaseTapFeedback";
	/// <summary>
	/// Traced: "assets_base/" + "BaseTapFeedback" gives "assets_base/BaseTapFeedback". The other
	/// base paths follow the same pattern.
	/// </summary>
	public const string BASE_TAP_FEEDBACK_ASSET_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.BASE_TAP_FEEDBACK_ASSET_NAME;

	public const string BASE_RELIC_TAP_FEEDBACK_ASSET_NAME = "BaseRelicTapFeedback";
	public const string BASE_RELIC_TAP_FEEDBACK_ASSET_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.BASE_RELIC_TAP_FEEDBACK_ASSET_NAME;

	public const string BOT_PLACED_ASSET_NAME = "BotPlaced";
	public const string BOT_PLACED_ASSET_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.BOT_PLACED_ASSET_NAME;

	public const string BOT_REMOVED_ASSET_NAME = "BotRemoved";
	public const string BOT_REMOVED_ASSET_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.BOT_REMOVED_ASSET_NAME;

	public const string MOD_PLACED_ASSET_NAME = "ModPlaced";
	public const string MOD_PLACED_ASSET_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.MOD_PLACED_ASSET_NAME;

	public const string MOD_REMOVED_ASSET_NAME = "ModRemoved";
	public const string MOD_REMOVED_ASSET_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.MOD_REMOVED_ASSET_NAME;

	public const string CRYSTAL_CLAIM_ASSET_NAME = "CrystalClaim";
	public const string CRYSTAL_CLAIM_ASSET_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.CRYSTAL_CLAIM_ASSET_NAME;

	public const string REDEEMER_FLASH_ASSET_NAME = "RedeemerFlash";
	/// <summary>
	/// This path is built from the literal "Particles/FE/" rather than the base root, giving
	/// "Particles/FE/RedeemerFlash". Changing ASSETS_BASE_PATH_ROOT does not move it.
	/// </summary>
	public const string REDEEMER_FLASH_ASSET_PATH = "Particles/FE/" + GameboardAssetConstants.REDEEMER_FLASH_ASSET_NAME;

	public const string GENERIC_TRAIL_ASSET_NAME = "GenericTrail";
	/// <summary>
	/// This path uses the same "Particles/FE/" prefix as the redeemer flash, giving
	/// "Particles/FE/GenericTrail".
	/// </summary>
	public const string GENERIC_TRAIL_ASSET_PATH = "Particles/FE/" + GameboardAssetConstants.GENERIC_TRAIL_ASSET_NAME;


	public const string RELIC_ACTIVE_ASSET_NAME = "RelicActive";
	public const string RELIC_ACTIVE_ASSET_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.RELIC_ACTIVE_ASSET_NAME;

	public const string RELIC_PLACED_ASSET_NAME = "RelicPlaced";
	public const string RELIC_PLACED_ASSET_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.RELIC_PLACED_ASSET_NAME;

	public const string RELIC_REMOVED_ASSET_NAME = "RelicRemoved";
	public const string RELIC_REMOVED_ASSET_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.RELIC_REMOVED_ASSET_NAME;

	public const string RELIC_PEDESTAL_PLACED_ASSET_NAME = "RelicPedestalPlaced";
	public const string RELIC_PEDESTAL_PLACED_ASSET_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.RELIC_PEDESTAL_PLACED_ASSET_NAME;

	public const string RELIC_PEDESTAL_REMOVED_ASSET_NAME = "RelicPedestalRemoved";
	public const string RELIC_PEDESTAL_REMOVED_ASSET_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.RELIC_PEDESTAL_REMOVED_ASSET_NAME;

	/// <summary>
	/// This path has no separate NAME constant; its name is inlined, giving "assets_base/BaseRoot".
	/// </summary>
	public const string BASE_ROOT_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + "BaseRoot";
	/// <summary>
	/// This path is a literal under no root, so it stays "Base/BaseNodeTuning" whatever value
	/// ASSETS_BASE_PATH_ROOT takes.
	/// </summary>
	public const string BASE_NODE_TUNING_PATH = "Base/BaseNodeTuning";

	public const string BASE_SHIELD_ACTIVATE_NAME = "BaseShieldActivate";
	public const string BASE_SHIELD_ACTIVATE_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.BASE_SHIELD_ACTIVATE_NAME;

	public const string BASE_SHIELD_DEACTIVATE_NAME = "BaseShieldDeactivate";
	public const string BASE_SHIELD_DEACTIVATE_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.BASE_SHIELD_DEACTIVATE_NAME;

	public const string BASE_SHIELD_ACTIVE_NAME = "BaseShieldActive";
	public const string BASE_SHIELD_ACTIVE_PATH = GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + GameboardAssetConstants.BASE_SHIELD_ACTIVE_NAME;



	// Quest Particle Effects
	public const string QUEST_OBJECT_POOL_CATEGORY = "quest";
	/// <summary>
	/// Quest paths hang off this root the same way base paths do, for example
	/// "assets_quest/TapIndicator".
	/// </summary>
	public const string ASSETS_QUEST_PATH_ROOT = "assets_quest/";


	public const string TAP_INDICATOR_ASSET_NAME = "TapIndicator";
	public const string TAP_INDICATOR_ASSET_PATH = GameboardAssetConstants.ASSETS_QUEST_PATH_ROOT + GameboardAssetConstants.TAP_INDICATOR_ASSET_NAME;

	public const string TAP_FEEDBACK_ASSET_NAME = "TapFeedback";
	/// <summary>
	/// This path is distinct from BASE_TAP_FEEDBACK_ASSET_PATH: it gives
	/// "assets_quest/TapFeedback", while the base version gives "assets_base/BaseTapFeedback".
	/// </summary>
	public const string TAP_FEEDBACK_ASSET_PATH = GameboardAssetConstants.ASSETS_QUEST_PATH_ROOT + GameboardAssetConstants.TAP_FEEDBACK_ASSET_NAME;

	public const string ITEM_PICKUP_ASSET_NAME = "ItemPickup";
	public const string ITEM_PICKUP_ASSET_PATH = GameboardAssetConstants.ASSETS_QUEST_PATH_ROOT + GameboardAssetConstants.ITEM_PICKUP_ASSET_NAME;

	public const string ITEM_TRAIL_ASSET_NAME = "ItemTrail";
	public const string ITEM_TRAIL_ASSET_PATH = GameboardAssetConstants.ASSETS_QUEST_PATH_ROOT + GameboardAssetConstants.ITEM_TRAIL_ASSET_NAME;
	/// <summary>
	/// This is the only float among the constants, and nothing here states its unit.
	/// </summary>
	public const float ITEM_PICKUP_TIME = 0.8f;

	public const string AMBUSH_ASSET_NAME = "Ambush";
	public const string AMBUSH_ASSET_PATH = GameboardAssetConstants.ASSETS_QUEST_PATH_ROOT + GameboardAssetConstants.AMBUSH_ASSET_NAME;

	public const string TRIGGER_FIGHT_ASSET_NAME = "TriggerFight";
	public const string TRIGGER_FIGHT_ASSET_PATH = GameboardAssetConstants.ASSETS_QUEST_PATH_ROOT + GameboardAssetConstants.TRIGGER_FIGHT_ASSET_NAME;

	public const string PLAYER_MARKER_ASSET_NAME = "PlayerMarker";
	public const string PLAYER_MARKER_ASSET_PATH = GameboardAssetConstants.ASSETS_QUEST_PATH_ROOT + GameboardAssetConstants.PLAYER_MARKER_ASSET_NAME;

	public const string ITEM_CARD_NAME = "ItemCard";
	public const string ITEM_CARD_PATH = GameboardAssetConstants.ASSETS_QUEST_PATH_ROOT + GameboardAssetConstants.ITEM_CARD_NAME;

	public const string FINAL_BOSS_LIGHT_NAME = "FinalBossLight";
	public const string FINAL_BOSS_LIGHT_PATH = GameboardAssetConstants.ASSETS_QUEST_PATH_ROOT + GameboardAssetConstants.FINAL_BOSS_LIGHT_NAME;

	public const string NODE_NUMBER_NAME = "NodeNumber";
	public const string NODE_NUMBER_PATH = GameboardAssetConstants.ASSETS_QUEST_PATH_ROOT + GameboardAssetConstants.NODE_NUMBER_NAME;

	/// <summary>
	/// As with BASE_ROOT_PATH, the name is inlined, giving "assets_quest/QuestRoot".
	/// </summary>
	public const string QUEST_ROOT_PATH = GameboardAssetConstants.ASSETS_QUEST_PATH_ROOT + "QuestRoot";
	/// <summary>
	/// Like the base tuning path, this is a literal outside every root, so it stays
	/// "Quests/QuestNodeTuning".
	/// </summary>
	public const string QUEST_NODE_TUNING_PATH = "Quests/QuestNodeTuning";

	public const string GATE_OPENED_NAME = "GateOpened";
	public const string GATE_OPENED_PATH = GameboardAssetConstants.ASSETS_QUEST_PATH_ROOT + GameboardAssetConstants.GATE_OPENED_NAME;

	public const string QUEST_COMPLETE_NAME = "QuestComplete";
	public const string QUEST_COMPLETE_PATH = GameboardAssetConstants.ASSETS_QUEST_PATH_ROOT + GameboardAssetConstants.QUEST_COMPLETE_NAME;



	// Homebase & Quest Common Assets
	public const string ASSETS_COMMON_PATH_ROOT = "assets_common/";

	/// <summary>
	/// Common assets join the "assets_common/" root, so this path gives "assets_common/Boss".
	/// </summary>
	public const string BOSS_PREFAB_NAME = "Boss";
	public const string BOSS_PREFAB_PATH = GameboardAssetConstants.ASSETS_COMMON_PATH_ROOT + GameboardAssetConstants.BOSS_PREFAB_NAME;

	public const string BOSS_CARD_NAME = "BossCard";
	public const string BOSS_CARD_PATH = GameboardAssetConstants.ASSETS_COMMON_PATH_ROOT + GameboardAssetConstants.BOSS_CARD_NAME;

	public const string RELIC_CARD_NAME = "RelicCard";
	public const string RELIC_CARD_PATH = GameboardAssetConstants.ASSETS_COMMON_PATH_ROOT + GameboardAssetConstants.RELIC_CARD_NAME;

	/// <summary>
	/// The short name "Path" resolves to "assets_common/Path".
	/// </summary>
	public const string QUEST_PATH_MAT_NAME = "Path";
	public const string QUEST_PATH_MAT_PATH = GameboardAssetConstants.ASSETS_COMMON_PATH_ROOT + GameboardAssetConstants.QUEST_PATH_MAT_NAME;

	public const string QUEST_LINKED_NODE_MAT_NAME = "LinkedNode";
	/// <summary>
	/// Two separate name constants back two material paths that differ only in their final segment.
	/// </summary>
	public const string QUEST_LINKED_NODE_MAT_NAME_GLOBAL = "LinkedNodeGlobal";
	public const string QUEST_LINKED_NODE_MAT_PATH = GameboardAssetConstants.ASSETS_COMMON_PATH_ROOT + GameboardAssetConstants.QUEST_LINKED_NODE_MAT_NAME;
	/// <summary>
	/// Traced: this path gives "assets_common/LinkedNodeGlobal", while QUEST_LINKED_NODE_MAT_PATH
	/// gives "assets_common/LinkedNode".
	/// </summary>
	public const string QUEST_LINKED_NODE_GLOBAL_MAT_PATH = GameboardAssetConstants.ASSETS_COMMON_PATH_ROOT + GameboardAssetConstants.QUEST_LINKED_NODE_MAT_NAME_GLOBAL;
}
