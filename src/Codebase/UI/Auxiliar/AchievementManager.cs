/*
 * Tracks a level per achievement type, saved in PlayerPrefs as a "#"-joined string. FakeStart must
 * run before the other methods, since it builds m_Levels from the save. TryUnlockAchievement then
 * raises a level past every threshold the value reaches, pays medals for each new level, saves and
 * queues an alert. The other members read levels and thresholds for the achievements overlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AchievementManager : TacoBase
{
	[Serializable]
	public class AchvData
	{
		public double[]	m_Thresholds;	//value needed for each level; one threshold = an achievement without levels
		public int		m_Medals;		//medals given per level reached

		public AchvData(int _medals, params double[] _thresholds)
		{
			m_Medals = _medals; m_Thresholds = _thresholds;
		}
	}

	private static AchievementManager _instance;
	public static AchievementManager Instance { get { return _instance; } }

	private const string LEVELS_KEY = "V2_AchvLevels";	//levels reached per achievement, "#"-joined

	//one per AchievementType
	public AchvData[]	m_Achievements = DefaultAchievements();
	//highlight of each achievement in the achievements overlay
	public Image[]		m_AchvHighlights = new Image[Enum.GetValues(typeof(AchievementType)).Length];

	private int[]		m_Levels;

	private static AchvData[] DefaultAchievements()
	{
		AchvData[] _data = new AchvData[Enum.GetValues(typeof(AchievementType)).Length];
		// Every index from 0 up to RESTAURANT_29 gets the same three restaurant levels; the named
		// types below fill the rest.
		for (int i = 0; i <= (int)AchievementType.RESTAURANT_29; i++)
		{
			_data[i] = new AchvData(2, 25, 100, 200);		//restaurant level
		}
		_data[(int)AchievementType.DRAG_TORTILLA_FAST]					= new AchvData(3, 6, 8, 10);		//drags in a second
		_data[(int)AchievementType.COLLECT_TACODROPS]					= new AchvData(3, 50, 500, 5000);
		_data[(int)AchievementType.COMPLETE_QUESTS]						= new AchvData(3, 10, 50, 200);
		_data[(int)AchievementType.OPEN_PINATAS]						= new AchvData(3, 25, 250, 1000);
		_data[(int)AchievementType.ACTIVATE_LUCKY_CHANCE]				= new AchvData(3, 10, 100, 500);
		// A single threshold of 0 means any call, even with the default value 0, unlocks it.
		_data[(int)AchievementType.ACTIVATE_FIESTA_ECLIPSE]				= new AchvData(5, 0);
		_data[(int)AchievementType.ALL_CHEFS_MAX_LEVEL]					= new AchvData(10, 0);
		_data[(int)AchievementType.ALL_RECIPES_LEVELUP]					= new AchvData(3, 1, 25, 100);		//lowest recipe level
		_data[(int)AchievementType.ALL_SALSA_SLOTS_GET]					= new AchvData(5, 0);
		_data[(int)AchievementType.ALL_PRESTIGE_GET]					= new AchvData(10, 0);
		_data[(int)AchievementType.MAKE_SEEDS_AT_ONCE]					= new AchvData(3, 10, 100, 1000);
		_data[(int)AchievementType.MAKE_TOTAL_SEEDS]					= new AchvData(3, 100, 1000, 10000);
		_data[(int)AchievementType.NO_INGREDIENTS]						= new AchvData(5, 0);
		_data[(int)AchievementType.LAST_RECIPE_LESS_TACOS]				= new AchvData(5, 0);
		_data[(int)AchievementType.LAST_RECIPE_NO_RESTAURANT]			= new AchvData(5, 0);
		_data[(int)AchievementType.DUPLICATE_CHILICOIN_WITH_CHILICOIN]	= new AchvData(5, 0);
		_data[(int)AchievementType.AVOCADO_TOMATO_LIME]					= new AchvData(5, 0);
		_data[(int)AchievementType.CILANTRO_ONION_LEMON]				= new AchvData(5, 0);
		_data[(int)AchievementType.TOMATILLO_GARLIC_JALAPENO]			= new AchvData(5, 0);
		_data[(int)AchievementType.TOMATO_ONION_SERRANO]				= new AchvData(5, 0);
		_data[(int)AchievementType.OPEN_CREDITS]						= new AchvData(1, 0);
		return _data;
	}

	void Awake()
	{
		_instance = this;
	}

	public void FakeStart()
	{
		m_Levels = new int[m_Achievements.Length];
		// An empty save splits into one empty string, which TryParse leaves at 0. Entries past the
		// achievement count are ignored, and a short save leaves the remaining levels at 0.
		string[] _parts = PlayerPrefs.GetString(LEVELS_KEY, string.Empty).Split('#');
		for (int i = 0; i < m_Levels.Length && i < _parts.Length; i++)
		{
			int.TryParse(_parts[i], out m_Levels[i]);
		}
	}

	//true when the value reaches a new level (or unlocks an achievement without levels)
	public bool TryUnlockAchievement(AchievementType _type, double _value = 0)
	{
		int _idx = (int)_type;
		AchvData _achv = m_Achievements[_idx];
		int _level = m_Levels[_idx];
		// Example: thresholds 25, 100 and 200 at level 0 with a value of 150 pass 25 and 100 and
		// stop at 200, so the level becomes 2 and 2 × 2 = 4 medals are added.
		while (_level < _achv.m_Thresholds.Length && _value >= _achv.m_Thresholds[_level])
		{
			_level++;
		}
		// With no new level nothing is paid or saved, so repeated calls with the same value do
		// nothing.
		if (_level == m_Levels[_idx])
		{
			return false;
		}
		GameData.Instance.AddMedals((_level - m_Levels[_idx]) * _achv.m_Medals);
		m_Levels[_idx] = _level;
		// The whole array is rewritten each time, in type order, which is the order FakeStart
		// reads back.
		PlayerPrefs.SetString(LEVELS_KEY, string.Join("#", m_Levels));
		AchievementAlertManager.Instance.SubscribeAchievement(LanguageData.GetLanguage("Achievements", _idx));
		return true;
	}

	//share of all the achievement levels reached, 0..1
	public float GetLevelsProgress
	{
		get
		{
			int _reached = 0;
			int _total = 0;
			for (int i = 0; i < m_Achievements.Length; i++)
			{
				_reached += m_Levels[i];
				_total += m_Achievements[i].m_Thresholds.Length;
			}
			// Example: level 1 of 3 thresholds plus level 1 of 1 gives 2 / 4 = 0.5.
			return (float)_reached / _total;
		}
	}

	public bool HasntLevels(int _idx)
	{
		// Achievements with one threshold are the levelless ones, so a levelled one needs at least
		// two.
		return m_Achievements[_idx].m_Thresholds.Length == 1;
	}

	//sprite of SpriteResources.m_AchievementLevelsBig: the levels reached (0 = none yet)
	public int GetIdForLevels(int _idx)
	{
		return m_Levels[_idx];
	}

	//what the next level asks for (or the last one, once all are reached)
	public string GetAchvDesc(int _idx)
	{
		double[] _thresholds = m_Achievements[_idx].m_Thresholds;
		// Clamped to the last threshold, so a fully reached achievement still has a text.
		double _next = _thresholds[Mathf.Min(m_Levels[_idx], _thresholds.Length - 1)];
		return string.Format(LanguageData.GetLanguage("AchievementsDesc", _idx), To4DFormat(_next));
	}

	//medals earned / medals the achievement gives
	public string GetAchvStar(int _idx)
	{
		AchvData _achv = m_Achievements[_idx];
		// Example: level 2 of 3 at 2 medals a level shows 4/6 after the medal graphic.
		return GetInlineStr(InlineGraphID.MEDAL) + (m_Levels[_idx] * _achv.m_Medals).ToString() + "/" + (_achv.m_Thresholds.Length * _achv.m_Medals).ToString();
	}

	public void DeselectAchv(int _idx)
	{
		if (_idx < 0) { return; }	//nothing selected yet
		m_AchvHighlights[_idx].enabled = false;
	}

	public void DeselectAllAchv()
	{
		for (int i = 0; i < m_AchvHighlights.Length; i++)
		{
			m_AchvHighlights[i].enabled = false;
		}
	}
}
