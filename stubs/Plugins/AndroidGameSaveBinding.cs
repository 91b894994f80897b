// Stand-in for the Android saved-games binding (Google Play Games: sign-in, saved games, achievements, leaderboards)
// held in GameSaveManager.m_AndroidGameSaveBinding. Connecting signs in a local player. The "cloud" is a local file,
// cloudsave.txt beside the PlayerPrefs file (it outlives PlayerPrefs.DeleteAll), one "key=value" line each: the
// signed-in player, the saved game (its date, its data in base64), each unlocked achievement, each leaderboard's best score.
// Nothing is accepted while no player is signed in. Results go back to GameSaveManager as the platform's callbacks do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class AndroidGameSaveBinding
{
	private const string PLAYER = "player";
	private const string SAVE_DATE = "save_date";
	private const string SAVE_DATA = "save_data";

	public bool IsConnected() { return Read().ContainsKey(PLAYER); }

	public void SignIn()
	{
		Dictionary<string, string> _store = Read();
		_store[PLAYER] = "local";
		Write(_store);
	}

	public void SignOut()
	{
		Dictionary<string, string> _store = Read();
		_store.Remove(PLAYER);
		Write(_store);
	}

	public void SaveGame(string _data)
	{
		Dictionary<string, string> _store = Read();
		if (_store.ContainsKey(PLAYER))
		{
			_store[SAVE_DATE] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
			_store[SAVE_DATA] = Convert.ToBase64String(Encoding.UTF8.GetBytes(_data));
			Write(_store);
		}
		GameSaveManager.Instance.OnGameSaved(_store.ContainsKey(PLAYER));
	}

	public void LoadGame()
	{
		Dictionary<string, string> _store = Read();
		if (_store.ContainsKey(PLAYER) && _store.ContainsKey(SAVE_DATA))
			GameSaveManager.Instance.OnGameLoaded(true, _store[SAVE_DATE], Encoding.UTF8.GetString(Convert.FromBase64String(_store[SAVE_DATA])));
		else
			GameSaveManager.Instance.OnGameLoaded(_store.ContainsKey(PLAYER), null, null);
	}

	public void UnlockAchievement(string _id)
	{
		Dictionary<string, string> _store = Read();
		if (!_store.ContainsKey(PLAYER)) return;
		_store["achievement." + _id] = "unlocked";
		Write(_store);
	}

	public void SubmitScore(string _board, long _score)
	{
		Dictionary<string, string> _store = Read();
		string _key = "leaderboard." + _board;
		if (!_store.ContainsKey(PLAYER) || (_store.ContainsKey(_key) && long.Parse(_store[_key]) >= _score)) return;
		_store[_key] = _score.ToString();
		Write(_store);
	}

	public void ShowSavedGamesUI()
	{
		Dictionary<string, string> _store = Read();
		// This only logs the saved game's date, even with no player signed in. The platform's call
		// shows its saved-games screen.
		Debug.Log(_store.ContainsKey(SAVE_DATE) ? "[SavedGames] Saved game of " + _store[SAVE_DATE] : "[SavedGames] No saved game");
	}

	private static string StorePath()
	{
		return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath)), "cloudsave.txt");
	}

	private static Dictionary<string, string> Read()
	{
		Dictionary<string, string> _store = new Dictionary<string, string>();
		if (File.Exists(StorePath()))
		{
			foreach (string _line in File.ReadAllLines(StorePath()))
			{
				int _sep = _line.IndexOf('=');
				if (_sep > 0)
					_store[_line.Substring(0, _sep)] = _line.Substring(_sep + 1);
			}
		}
		return _store;
	}

	private static void Write(Dictionary<string, string> _store)
	{
		List<string> _lines = new List<string>();
		foreach (KeyValuePair<string, string> _entry in _store)
			_lines.Add(_entry.Key + "=" + _entry.Value);
		Directory.CreateDirectory(Path.GetDirectoryName(StorePath()));
		File.WriteAllLines(StorePath(), _lines);
	}
}
