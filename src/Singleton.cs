/// <summary>
/// One shared instance of T, made on first use.
/// </summary>
public class Singleton<T> where T : class, new() {
	
	private static T sharedInstance;
	
	public static T instance
	{
		get
		{
			if (sharedInstance == null)
			{
				sharedInstance = new T();
			}
			return sharedInstance;
		}
	}
}
