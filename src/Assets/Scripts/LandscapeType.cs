// index of SpriteResources.m_LandscapResources (set per SkyController in the scene)
public enum LandscapeType
{
}
