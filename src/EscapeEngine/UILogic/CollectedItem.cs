/*
 * Shows or hides the attached sprite by setting its alpha to 1 or 0.
 */
using System;
using UnityEngine;

namespace EscapeEngine.UILogic
{
	[RequireComponent(typeof(UISprite))]
	public class CollectedItem : MonoBehaviour
	{
		public void Hide(bool hideItem)
		{
			GetComponent<UISprite>().alpha = Convert.ToInt32(!hideItem);
		}
	}
}
