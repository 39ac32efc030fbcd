/*
 * Gives MonoBehaviour singletons a shared lookup: InitSingleton returns an existing scene object
 * of the given type or creates one, and Reinit reruns the overridable Init.
 */
using UnityEngine;

public abstract class MonoSingleton : MonoBehaviour 
{
	protected static MonoSingleton InitSingleton(System.Type targetType)
	{
		var instance = GameObject.FindObjectOfType(targetType) as MonoSingleton;

		if (instance == null)
		{
			// The new GameObject is named after the type and gets that component added through the
			// constructor.
			var singletonObject = new GameObject(targetType.ToString(), targetType);
			instance = singletonObject.GetComponent(targetType) as MonoSingleton;
		}

		return instance;
	}

	protected virtual void Init(){}

	public void Reinit()
	{
		Init();
	}
}
