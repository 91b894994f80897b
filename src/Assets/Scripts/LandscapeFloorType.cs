// floor art of a SkyController (set in the scene)
public enum LandscapeFloorType
{
}
