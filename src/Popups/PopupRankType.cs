/// <summary>
/// Popup rank kinds, with None (0) as the enum's default value.
/// </summary>
public enum PopupRankType
{
	None = 0,
	NewDawn,
	MoreCoins
}
