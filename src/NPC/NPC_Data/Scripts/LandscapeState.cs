// time of day of a restaurant: index of SkyController transitions (SpriteResources.m_LandscapResources[].m_LSTransitions, m_SkyTints)
public enum LandscapeState
{
	EARLY = 0,
	MID,
	LATE,
	NIGHT
}
