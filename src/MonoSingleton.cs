using UnityEngine;

/// <summary>
/// The T in the scene; where there is none, one is made from the prefab Resources/T and kept across
/// scenes.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			if (instance == null)
			{
				instance = Instantiate(Resources.Load<GameObject>(typeof(T).Name)).GetComponent<T>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
}
