/*
 * Sets the look of one scrollable level item. SetItemState stores the state for GetItemState and
 * swaps the frame, caption frame and button sprites, the caption colour and the status sign to
 * match it. The other setters change the caption text and the level image.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class ScrollItemUIController : MonoBehaviour 
	{
		[SerializeField]
		private UISprite frame;
		[SerializeField]
		private UISprite caption_frame;
		[SerializeField]
		private UISprite levelImage;
		[SerializeField]
		private UILabel caption;
		[SerializeField]
		private UISprite sign;
		
		/// <summary>
		/// Starts as closed, but no sprites change until SetItemState is called.
		/// </summary>
		private UIScrollItemState itemState = UIScrollItemState.item_Close;
		
		public void SetItemState(UIScrollItemState currentState)
		{
			itemState = currentState;
			// Looked up on every call, so the item's GameObject must carry a UIButton. Its normal
			// sprite is kept in step with the caption frame sprite.
			UIButton button = gameObject.GetComponent<UIButton>();
			
			switch(itemState)
			{
			case UIScrollItemState.item_Complete:
				frame.spriteName = "frame_done";
				caption_frame.spriteName = "btn_done";
				button.normalSprite = "btn_done";
				// The float casts avoid integer division, which would turn each channel into 0.
				// Each component is a fraction of 255.
				caption.color = new Color((float)175/255, (float)230/255, (float)200/255, 1f); 
				
				sign.spriteName = "done";
				sign.enabled = true;
				break;
			case UIScrollItemState.item_Open:
				frame.spriteName = "frame_dark";
				caption_frame.spriteName = "btn_base_";
				button.normalSprite = "btn_base_";
				caption.color = Color.white;
				
				sign.enabled = false;
				break;
			case UIScrollItemState.item_Close:
				frame.spriteName = "frame_base";
				caption_frame.spriteName = "btn_dark";
				button.normalSprite = "btn_dark";
				caption.color = new Color((float)115/255, (float)125/255, (float)130/255); 
				
				sign.enabled = false;
				break;
			// Lock and Hidden apply the closed frames plus the lock sign.
			case UIScrollItemState.item_Lock:
				frame.spriteName = "frame_base";
				caption_frame.spriteName = "btn_dark";
				button.normalSprite = "btn_dark";
				caption.color = new Color((float)115/255, (float)125/255, (float)130/255); 
				
				sign.spriteName = "lock";
				sign.enabled = true;
				break;
			// Same visuals as Lock; only the recorded state differs.
			case UIScrollItemState.item_Hidden:
				frame.spriteName = "frame_base";
				caption_frame.spriteName = "btn_dark";
				button.normalSprite = "btn_dark";
				caption.color = new Color((float)115/255, (float)125/255, (float)130/255); 
				
				sign.spriteName = "lock";
				sign.enabled = true;
				break;
			}
		}
		
		public UIScrollItemState GetItemState()
		{
			return itemState;	
		}
		
		public void SetItemCaption(string strCaption)
		{
			caption.text = strCaption;	
		}
		
		public void SetBackgroundImage(string imgAtlasName, bool bSizeAsInPrefab)
		{
			// The size is read before the sprite swap so it can be restored when the prefab's size
			// should be kept.
			int CurrentWidth = levelImage.width;
			int CurrentHeight = levelImage.height;
			levelImage.spriteName = imgAtlasName;
			if(bSizeAsInPrefab)
			{
				levelImage.width = CurrentWidth;
				levelImage.height = CurrentHeight;
			}
		}
	}
}
