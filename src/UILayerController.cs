/*
 * On start, uses the layer enum's position as the sorting order for the object's panel, or for its
 * particle renderer when there is no panel, so popUpLayer gives 3.
 */
using UnityEngine;

public class UILayerController : MonoBehaviour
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
	private LayerPosition currentLayer;

	private void Start()
	{
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if (panel != null && !panel.Equals(null))
		{
			panel.sortingOrder = (int)currentLayer;
		}
		else
		{
			gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = (int)currentLayer;
		}
	}
}
