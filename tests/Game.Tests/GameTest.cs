using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game as the start does: the scene set-up, its own saved-game file, frames, the player's taps.
public abstract class GameTest : IDisposable
{
	// A folder of the test's own: the saved-games stand-in keeps its "cloud" beside the prefs file.
	readonly string m_Dir = Path.Combine(Path.GetTempPath(), "taco-test-" + Guid.NewGuid().ToString("N"));
	protected readonly string m_PrefsFile;

	protected GameTest()
	{
		Directory.CreateDirectory(m_Dir);
		m_PrefsFile = Path.Combine(m_Dir, "prefs.txt");
		// Set before the scene is built, so every save goes to this test's own folder.
		PlayerPrefs.FilePath = m_PrefsFile;
		// Set in every test, since a test may change this static value; one sets 0.5.
		EngineHost.FrameStep = 0.1f;
		EngineHost.SetScene(SceneSetup.Build);
	}

	// Starts the game (again) and lets it load: the boot coroutine waits a second before the quests and tutorial.
	protected void Start(float _seconds = 2)
	{
		// Exceptions from before this start are dropped: Dispose checks only what came after the
		// last start.
		EngineHost.Exceptions.Clear();
		EngineHost.LoadScene();
		EngineHost.RunFor(_seconds);
	}

	// A game whose tutorials are all done, as a returning player's is.
	protected void StartFinishedTutorial(int _restaurants = 1, double _tacos = 0)
	{
		foreach (string l_Part in TutorialParts)
			PlayerPrefs.SetInt("V2_Tuto" + l_Part, 100);
		// "R" round-trips the double, so the game reads back exactly _tacos.
		PlayerPrefs.SetString("V2_Tacos", _tacos.ToString("R"));
		PlayerPrefs.SetInt("V2_RestaurantCount", _restaurants);
		Start();
	}

	// Starts again after _hours away, from the saved file alone.
	protected void RestartAfter(double _hours)
	{
		PlayerPrefs.FilePath = m_PrefsFile + ".other";
		PlayerPrefs.HasKey("V2_CheckoutTime");                 // what the store held is forgotten
		PlayerPrefs.FilePath = m_PrefsFile;
		PlayerPrefs.SetString("V2_CheckoutTime", DateTime.Now.AddHours(-_hours).ToString("o", System.Globalization.CultureInfo.InvariantCulture));
		// Written out before the start, which reads the saved file.
		PlayerPrefs.Save();
		Start(4);
	}

	protected static readonly string[] TutorialParts = { "MainMecs", "Pinata", "Edit", "Ingredients", "Choza", "Blocks", "PopupVideoAds", "PopupCityInfoBtn", "ExtraCarne",
		"MuchaSuerte", "Menu", "Stats", "Achievements", "NotifPopup", "GameReset", "Chefs", "ZeroEnergy", "Relics", "Prestige", "MapPieces", "GodStatue" };

	protected static T Get<T>() where T : Component
	{
		return EngineHost.Find<T>();
	}

	protected static void Run(float _seconds)
	{
		EngineHost.RunFor(_seconds);
	}

	// Finished swipes across the taco, as the start hands in the player's finger.
	protected static void Swipe(int _count = 1)
	{
		Program.Run("swipe " + _count);
	}

	public void Dispose()
	{
		// The folder is deleted before the assert, so it goes even when exceptions fail the test.
		Directory.Delete(m_Dir, true);
		Assert.Empty(EngineHost.Exceptions);
	}
}
