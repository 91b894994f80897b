// index of AudioManager.m_SFXClips; the clips of group Specific (and RestaurantLevelUp) are named by TacoBase.SFXID
public enum SFXGroups
{
	RestaurantLevelUp = 0,
	Specific,
	RestaurantBuy,
	RestaurantWakeUp,
	OvenWorking,
	Avisos
}
