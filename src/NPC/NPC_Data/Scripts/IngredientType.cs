/// <summary>
/// Ingredient kinds; same names and values as RelicType's first seven.
/// </summary>
public enum IngredientType
{
	ExtraSalsa = 0,
	BonusSalsa,
	ExtraTime,
	BonusTime,
	MoreHappy,
	MoreCoins,
	MoreTacos
}
