/*
 * Deactivates its GameObject during Awake when set as the MoreGames or Facebook button. The
 * default Bonus type stays active.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class UIButtonPlatformChecker : MonoBehaviour
	{
		public enum UIButtonType
		{
			btn_MoreGames,
			btn_Bonus,
            btn_Facebook
		}
		public UIButtonType currentButtonType = UIButtonType.btn_Bonus;
		
		void Awake() 
		{
			switch(currentButtonType)
			{
	            case UIButtonType.btn_MoreGames:
	                    gameObject.SetActive(false);
	                    break;
                case UIButtonType.btn_Facebook:
                    gameObject.SetActive(false);
                    break;
				default:
					break;
			}
		}
	}
}
