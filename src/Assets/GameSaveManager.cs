using UnityEngine;
using UnityEngine.SceneManagement;

// Cloud save (Google Play saved games through m_AndroidGameSaveBinding), achievements and leaderboards.
// A save packs every saved key into one string; a load writes it back to the V2_GAMESAVE key and restarts,
// so that Conductor.Start decrypts it into the saved keys.
public class GameSaveManager : TacoBase
{
	private static GameSaveManager _instance;
	public static GameSaveManager Instance { get { return _instance; } }

	public AndroidGameSaveBinding m_AndroidGameSaveBinding = new AndroidGameSaveBinding();
	private string m_LoadedGame;

	void Awake()
	{
		_instance = this;
	}

	// the platform keeps the player signed in between sessions
	public void Init()
	{
		Debug.Log("GAMESAVE: player connected " + m_AndroidGameSaveBinding.IsConnected());
	}

	public void AndroidConnect()
	{
		if (m_AndroidGameSaveBinding.IsConnected())
			m_AndroidGameSaveBinding.SignOut();
		else
			m_AndroidGameSaveBinding.SignIn();
		PopUpManager.Instance.m_CloudSavePP.SetButtonsActive(m_AndroidGameSaveBinding.IsConnected());
	}

	public void SaveGame()
	{
		GameData.Instance.ExitProtocol(false);
		m_AndroidGameSaveBinding.SaveGame(SaveDataManager.Instance.PackSavedGame());
	}

	public void OnGameSaved(bool _success)
	{
		DisplayResult(_success ? ErrorType.GameSaveSuccess : ErrorType.GameSaveFail);
	}

	public void LoadGame()
	{
		m_AndroidGameSaveBinding.LoadGame();
	}

	public void OnGameLoaded(bool _success, string _date, string _savedGame)
	{
		if (!_success)
		{
			DisplayResult(ErrorType.GameLoadFail);
		}
		else if (_savedGame == null)
		{
			DisplayResult(ErrorType.GameSaveNFound);
		}
		else
		{
			m_LoadedGame = _savedGame;
			PopUpManager.Instance.m_CloudSaveConfirmPP.SetupGameSaveDate(_date);
			PopUpManager.Instance.DisplayLoadConfirmationPopup();
		}
	}

	public void LoadConfirmation(bool _confirmed)
	{
		if (_confirmed && m_LoadedGame != null)
		{
			PlayerPrefs.SetString("V2_GAMESAVE", m_LoadedGame);
			PlayerPrefs.Save();
			LoadingManager.Instance.Show();
			Invoke("ReloadScene", 1f);
		}
		m_LoadedGame = null;
	}

	private void ReloadScene()
	{
		SceneManager.LoadScene(0);
	}

	private void DisplayResult(ErrorType _result)
	{
		PopUpManager.Instance.m_CloudSaveErrorPP.SetupGameSaveError(_result);
		PopUpManager.Instance.DisplayCloudSaveErrorPopup();
	}

	public void ErrorPopupClosed(ErrorType _error)
	{
		// the platform may have signed the player out meanwhile
		PopUpManager.Instance.m_CloudSavePP.SetButtonsActive(m_AndroidGameSaveBinding.IsConnected());
	}

	public void TryUnlockAchievement(GSAchvType _achievement)
	{
		m_AndroidGameSaveBinding.UnlockAchievement(_achievement.ToString());
	}

	public void ReportScoreToLeaderBoard(GSLeaderBoardType _board, long _score)
	{
		m_AndroidGameSaveBinding.SubmitScore(_board.ToString(), _score);
	}
}
