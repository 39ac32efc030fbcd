using UnityEngine;

public class AnchorsUpdater : MonoBehaviour
{
	private void Awake()
	{
		UIPanel component = base.gameObject.GetComponent<UIPanel>();
		if (!(component == null) && !component.Equals(null))
		{
			// Updates before and after re-anchoring so the panel uses the new anchor positions
			// during Awake.
			component.Update();
			component.UpdateAnchors();
			component.Update();
		}
	}
}
