using UnityEngine;

public class SingletonGameObject : MonoBehaviour
{
	/// <summary>
	/// Keeps the object across scene loads.
	/// </summary>
	protected void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
