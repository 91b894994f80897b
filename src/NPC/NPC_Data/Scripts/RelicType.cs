// relic id (Restaurant.BonusSlot.m_ContentID of a relic slot)
public enum RelicType
{
	ExtraSalsa = 0,
	BonusSalsa,
	ExtraTime,
	BonusTime,
	MoreHappy,
	MoreCoins,
	MoreTacos,
	OpenMult,
	LessOpen,
	OpenPrestige,
	OpenChefLevel,
	PermHappy,
	LuckyChance,
	NoLuckyChance,
	DirectTPS
}
