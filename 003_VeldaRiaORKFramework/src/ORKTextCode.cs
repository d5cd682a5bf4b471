/*
 * Holds the text codes that ORK's text replacement searches for. Codes ending in "." are shared
 * prefixes, used as one Contains test before a group of full codes is replaced. Codes ending in
 * "=" or "=\"" open a parameterized code whose value follows in the text. The fields are static
 * but not readonly, so assigning one changes what every lookup searches for.
 */
namespace VeldaRia.ORKFramework
{
	public static class ORKTextCode
	{
		/// <summary>
		/// Prefix of the four full sorting codes and the custom one; ReplaceSpecials tests it
		/// before handing all five to TextHelper.ReplaceContentInformation.
		/// </summary>
		public static string	SortingCurrent = "<currentsorting.";
		public static string	SortingCurrentName = "<currentsorting.name>";
		public static string	SortingCurrentShortName = "<currentsorting.shortname>";
		public static string	SortingCurrentDescription = "<currentsorting.description>";
		public static string	SortingCurrentIcon = "<currentsorting.icon>";
		
		/// <summary>
		/// Unlike the area and difficulty custom codes, this one ends with "=" and has no opening
		/// quote.
		/// </summary>
		public static string	SortingCurrentCustom = "<currentsorting.custom=";
		
		/// <summary>
		/// These four are filled from the current preview shortcut, and ReplaceSpecials writes "0"
		/// for all of them when there is no preview.
		/// </summary>
		public static string	Inventory = "<inventory>";
		public static string	Equipped = "<equipped>";
		public static string	BuyPrice = "<buyprice>";
		public static string	SellPrice = "<sellprice>";

		/// <summary>
		/// Prefix shared by the six group size codes below, which ReplaceSpecials fills together
		/// once the prefix is found.
		/// </summary>
		public static string	PlayerGroup = "<playergroup.";
		public static string	PlayerGroupSize = "<playergroup.size>";
		public static string	PlayerGroupSizeLimit = "<playergroup.sizelimit>";
		public static string	PlayerGroupBattleSize = "<playergroup.battlesize>";
		public static string	PlayerGroupMaxBattleSize = "<playergroup.maxbattlesize>";
		public static string	PlayerGroupReserveSize = "<playergroup.reservesize>";
		public static string	PlayerGroupMaxReserveSize = "<playergroup.maxreservesize>";
		
		/// <summary>
		/// Also a prefix of the area type codes, so one Contains test on it covers both the area
		/// and its type.
		/// </summary>
		public static string	AreaCurrent = "<area.current.";
		public static string	AreaCurrentName = "<area.current.name>";
		public static string	AreaCurrentShortName = "<area.current.shortname>";
		public static string	AreaCurrentDescription = "<area.current.description>";
		public static string	AreaCurrentIcon = "<area.current.icon>";
		public static string	AreaCurrentCustom = "<area.current.custom=\"";
		public static string	AreaCurrentTypeName = "<area.current.type.name>";
		public static string	AreaCurrentTypeShortName = "<area.current.type.shortname>";
		public static string	AreaCurrentTypeDescription = "<area.current.type.description>";
		public static string	AreaCurrentTypeIcon = "<area.current.type.icon>";
		public static string	AreaCurrentTypeCustom = "<area.current.type.custom=\"";

		/// <summary>
		/// Difficulty has no type codes, so ReplaceSpecials passes empty strings in their place.
		/// </summary>
		public static string	DifficultyCurrent = "<difficulty.current.";
		public static string	DifficultyCurrentName = "<difficulty.current.name>";
		public static string	DifficultyCurrentShortName = "<difficulty.current.shortname>";
		public static string	DifficultyCurrentDescription = "<difficulty.current.description>";
		public static string	DifficultyCurrentIcon = "<difficulty.current.icon>";
		public static string	DifficultyCurrentCustom = "<difficulty.current.custom=\"";

		public static string	BattleTurn = "<battle.turn>";
		
		/// <summary>
		/// Prefix of every statistic code below; the codes ending in "=" carry a value after the
		/// equals sign.
		/// </summary>
		public static string	Statistic = "<statistic.";
		public static string	Statistic_KilledTotal = "<statistic.killed.total>";
		public static string	Statistic_KilledEnemy = "<statistic.killed.enemy=";
		
		public static string	Statistic_UsedTotal = "<statistic.used.total>";
		public static string	Statistic_UsedItem = "<statistic.used.item=";
		
		public static string	Statistic_CreatedTotal = "<statistic.created.total>";
		public static string	Statistic_CreatedItem = "<statistic.created.item=";
		public static string	Statistic_CreatedEquipment = "<statistic.created.equipment=";
		public static string	Statistic_CreatedAIBehaviour = "<statistic.created.aibehaviour=";
		public static string	Statistic_CreatedAIRuleset = "<statistic.created.airuleset=";
		public static string	Statistic_CreatedCraftingRecipe = "<statistic.created.craftingrecipe=";
		
		public static string	Statistic_GainedTotal = "<statistic.gained.total>";
		public static string	Statistic_GainedItem = "<statistic.gained.item=";
		public static string	Statistic_GainedEquipment = "<statistic.gained.equipment=";
		public static string	Statistic_GainedAIBehaviour = "<statistic.gained.aibehaviour=";
		public static string	Statistic_GainedAIRuleset = "<statistic.gained.airuleset=";
		public static string	Statistic_GainedCraftingRecipe = "<statistic.gained.craftingrecipe=";

		public static string	Statistic_BattlesTotal = "<statistic.battles.total>";
		public static string	Statistic_BattlesWon = "<statistic.battles.won>";
		public static string	Statistic_BattlesLost = "<statistic.battles.lost>";
		public static string	Statistic_BattlesEscaped = "<statistic.battles.escaped>";

		public static string	Statistic_Custom = "<statistic.custom=";
	}
}
