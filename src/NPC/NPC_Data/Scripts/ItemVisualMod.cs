// how a relic shows: a botarga in the crowd or a change on the restaurant
public enum ItemVisualMod
{
	RestaurantRelic = 0,
	BotargaRelic
}
