/*
 * Sets a particle system's render sorting order from a layer enum. On disable it either destroys
 * the object or stops and clears the particles.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
	public enum LayerPosition
	{
		baseLayer,
		baseLayerHigher,
		baseLayerTheHighest,
		popUpLayer,
		popUpLayerHigher,
		popUpLayerTheHighest,
		inventoryLayer,
		inventoryLayerHigher,
		UILayer
	}

	[SerializeField]
	private LayerPosition currentLayer = LayerPosition.baseLayerHigher;

	public bool removeWhenDisable = true;

	public bool hideWhenDisable;

	private void Awake()
	{
		// The enum position is the sorting order, so the default baseLayerHigher gives 1.
		gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = (int)currentLayer;
	}

	private void OnDisable()
	{
		ParticleSystem particles = gameObject.GetComponent<ParticleSystem>();
		// Destroying wins, so hiding applies only when removeWhenDisable is false.
		if (removeWhenDisable)
		{
			Object.Destroy(gameObject);
		}
		else if (hideWhenDisable)
		{
			particles.Stop(true);
			particles.playOnAwake = false;
			particles.enableEmission = false;
			particles.Clear();
		}
	}
}
