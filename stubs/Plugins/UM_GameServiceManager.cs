// Stand-in for Stan's Assets Ultimate Mobile (UM_GameServiceManager): the game service (Google Play Games) connection.
// IsConnected is the sign-in state of the saved-games binding (AndroidGameSaveBinding).
public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public bool IsConnected { get { return GameSaveManager.Instance.m_AndroidGameSaveBinding.IsConnected(); } }
}
