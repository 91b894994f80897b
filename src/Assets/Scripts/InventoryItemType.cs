/// <summary>
/// Item kinds: ingredient (0), relic (1), perk (2).
/// </summary>
public enum InventoryItemType
{
	Ingredient = 0,
	Relic,
	Perk
}
