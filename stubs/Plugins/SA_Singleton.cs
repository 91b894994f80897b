// Stand-in for Stan's Assets' SA_Singleton<T>: one instance of T reached through Instance.
public abstract class SA_Singleton<T> where T : new()
{
	private static T _instance = new T();
	public static T Instance { get { return _instance; } }
}
