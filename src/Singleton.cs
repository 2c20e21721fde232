/*
 * Gives each subclass a lazily found instance. The first read of Instance searches the scene and,
 * if nothing is found, creates a GameObject carrying the component.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
				{
					GameObject obj = new GameObject();
					obj.name = typeof(T).ToString();

					instance = (T)obj.AddComponent(typeof(T));
				}
			}

			return instance;
		}
	}
}
