/*
 * A clickable blocker for the mentor panel. Activate and Deactivate toggle its GameObject, and
 * OnClick raises OnMentorLockScreenClickEvent, which MentorController uses to advance the text;
 * with no subscribers a click does nothing.
 */
using UnityEngine;

namespace EscapeEngine
{
	public class MentorLockScreen : MonoBehaviour
	{
		public delegate void OnMentorLockScreenClick(MentorLockScreen sender);
		public event OnMentorLockScreenClick OnMentorLockScreenClickEvent;
		
		public bool IsActive
		{
			get{
				return this.gameObject.activeSelf;
			}
		}
		
		public void Activate()
		{
			this.gameObject.SetActive(true);
		}
		
		public void Deactivate()
		{
			this.gameObject.SetActive(false);
		}
		
		void OnClick()
		{
			if(OnMentorLockScreenClickEvent != null)
			{
				OnMentorLockScreenClickEvent(this);
			}
		}
	}
}
