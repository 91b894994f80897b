// index of TacoDropManager.m_DropProbs
public enum DropType
{
	/// <summary>
	/// These values double as array indices, so new types go after the existing ones.
	/// </summary>
	Taco = 0,
	Chilicoin,
	Happiness
}
