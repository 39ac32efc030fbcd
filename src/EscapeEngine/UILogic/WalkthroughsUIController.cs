/*
 * Controls the look of one walkthrough tile built from a centre piece and two side pieces, for
 * both the frame and the caption frame. SetWalkthroughsState records the state and picks a sprite
 * set and status sign for complete, open, closed, locked or hidden. The other setters change the
 * caption text and the level image. OnPress tints all six frame pieces while the tile is held and
 * resets them to white on release.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class WalkthroughsUIController : MonoBehaviour 
	{
		[SerializeField]
		private UISprite frame_tile;
		
		[SerializeField]
		private UISprite frame_left;
		
		[SerializeField]
		private UISprite frame_right;
		
		[SerializeField]
		private UISprite caption_frame_tile;
		
		[SerializeField]
		private UISprite caption_frame_left;
		
		[SerializeField]
		private UISprite caption_frame_right;
		
		[SerializeField]
		private UISprite levelImage;
		
		[SerializeField]
		private UILabel caption;
		
		[SerializeField]
		private UISprite sign;
		
		/// <summary>
		/// Holds the enum's zero value until SetWalkthroughsState runs; no sprites are applied
		/// before then.
		/// </summary>
		private UIWalkthroughsState walkthroughsState;
		
		public void SetWalkthroughsState(UIWalkthroughsState newState)
		{
			walkthroughsState = newState;
			
			switch(newState)
			{
			case UIWalkthroughsState.walkthroughs_Complete:
				frame_tile.spriteName = "complete_level_tile";
				// In every state both side pieces take the same side sprite; only the set chosen
				// differs.
				frame_left.spriteName = "complete_level_side";
				frame_right.spriteName = "complete_level_side";
				caption_frame_tile.spriteName = "complete_caption_level_tile";
				caption_frame_left.spriteName = "complete_caption_level_side";
				caption_frame_right.spriteName = "complete_caption_level_side";
				
				sign.spriteName = "done";
				sign.enabled = true;
				
				break;
			case UIWalkthroughsState.walkthroughs_Open:
				frame_tile.spriteName = "base_level_tile";
				frame_left.spriteName = "base_level_side";
				frame_right.spriteName = "base_level_side";
				caption_frame_tile.spriteName = "btn_basic_tile";
				caption_frame_left.spriteName = "btn_basic_side";
				caption_frame_right.spriteName = "btn_basic_side";
				
				// Open shows no sign. Complete shows the done sign, and Lock and Hidden show the
				// lock sign.
				sign.enabled = false;
				
				break;
			case UIWalkthroughsState.walkthroughs_Close:
				frame_tile.spriteName = "close_level_tile";
				frame_left.spriteName = "close_level_side";
				frame_right.spriteName = "close_level_side";
				caption_frame_tile.spriteName = "close_caption_level_tile";
				caption_frame_left.spriteName = "close_caption_level_side";
				caption_frame_right.spriteName = "close_caption_level_side";
				
				sign.enabled = false;
				
				break;
			case UIWalkthroughsState.walkthroughs_Lock:
				// Lock reuses the closed frame and caption sprites and adds the lock sign.
				frame_tile.spriteName = "close_level_tile";
				frame_left.spriteName = "close_level_side";
				frame_right.spriteName = "close_level_side";
				caption_frame_tile.spriteName = "close_caption_level_tile";
				caption_frame_left.spriteName = "close_caption_level_side";
				caption_frame_right.spriteName = "close_caption_level_side";
				
				sign.spriteName = "lock";
				sign.enabled = true;
				
				break;
			case UIWalkthroughsState.walkthroughs_Hidden:
				// Same visuals as Lock; only the stored state tells them apart.
				frame_tile.spriteName = "close_level_tile";
				frame_left.spriteName = "close_level_side";
				frame_right.spriteName = "close_level_side";
				caption_frame_tile.spriteName = "close_caption_level_tile";
				caption_frame_left.spriteName = "close_caption_level_side";
				caption_frame_right.spriteName = "close_caption_level_side";
				
				sign.spriteName = "lock";
				sign.enabled = true;
				
				break;
			}
		}
		
		public UIWalkthroughsState GetWalkthroughsState()
		{
			return walkthroughsState;	
		}
		
		public void SetCaption(string strCaption)
		{
			caption.text = strCaption;	
		}
		
		public void SetBackgroundImage(string imgAtlasName, bool bSizeAsInPrefab)
		{
			// The size is captured before the sprite swap so it can be put back when the prefab
			// size should win.
			int CurrentWidth = levelImage.width;
			int CurrentHeight = levelImage.height;
			
			levelImage.spriteName = imgAtlasName;
			
			if(bSizeAsInPrefab)
			{
				levelImage.width = CurrentWidth;
				levelImage.height = CurrentHeight;
			}
		}
		
		/***** EVENTS *****/
		private void OnPress(bool isPress)
		{
			// Called by name with true when pressed and false on release. The float casts keep
			// each channel from integer division, so each component is a fraction of 255.
			Color pressColor = new Color((float)183/255, (float)163/255, (float)123/255);

			if (isPress)
			{
				frame_tile.color = pressColor;
				frame_left.color = pressColor;
				frame_right.color = pressColor;
				caption_frame_tile.color = pressColor;
				caption_frame_left.color = pressColor;
				caption_frame_right.color = pressColor;
			}
			else
			{
				// Release sets every piece to plain white, replacing any other colour previously
				// set on these sprites.
				frame_tile.color = Color.white;
				frame_left.color = Color.white;
				frame_right.color = Color.white;
				caption_frame_tile.color = Color.white;
				caption_frame_left.color = Color.white;
				caption_frame_right.color = Color.white;
			}
		}
	}
}
