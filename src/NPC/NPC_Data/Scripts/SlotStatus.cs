// saved as int in Restaurant.BonusSlot; an Inactive slot holds nothing, so Empty is the same state
public enum SlotStatus
{
	Inactive = 0,
	Hold,
	Active,
	Empty = Inactive
}
