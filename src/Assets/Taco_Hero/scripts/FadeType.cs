// MAX = no fade running
public enum FadeType
{
	WhiteFadeIn = 0,
	WhiteFadeOut,
	PotsFadeIn,
	PotsFadeOut,
	MAX
}
