/*
 * Sets the inventory caption once in Start. A secret room shows the secret-room text, a negative
 * pack or level index shows plain "Inventory", and otherwise the current level's localized name is
 * shown.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class UIInventoryCaptionController : MonoBehaviour
	{
		private void Start()
		{
			if (GameManager.Instance.IsSecretRoom)
			{
				GetComponent<UILabel>().text = Localization.Get("secretRoom");
			}
			else if (PackConfigManager.Instance.ActualPackIndex < 0 || PackConfigManager.Instance.ActualLevelIndex < 0)
			{
				GetComponent<UILabel>().text = "Inventory";
				Debug.Log("Inventory");
			}
			else
			{
				GetComponent<UILabel>().text = Localization.Get(PackConfigManager.Instance.GetActualLevel().LevelName);
			}
		}
	}
}
