/// <summary>
/// Auto generation Singleton class
/// </summary>

public abstract class Singleton<T> where T : class, new()
{
	private static T s_Instance = null;

	protected Singleton()
	{
		// OnInit runs inside the base constructor, before any subclass constructor body.
		OnInit();
	}

	protected virtual void OnInit()
	{

	}

	public static T Instance
	{
		get
		{
			// Created lazily on first access through T's parameterless constructor, then reused.
			if(s_Instance == null)
				s_Instance = System.Activator.CreateInstance<T>();
			
			return s_Instance;
		}
	}
}
