using UnityEngine;

namespace EscapeEngine.UILogic
{
	/// <summary>
	/// This class MUST change UI state only. No logic bout the game.
	/// </summary>
	public class LevelUIController : MonoBehaviour 
	{
		//
		[SerializeField]
		private UISprite frame_tile = null; 
		[SerializeField]
		private UISprite frame_left = null; 
		[SerializeField]
		private UISprite frame_right = null; 
		[SerializeField]
		private UISprite caption_frame_tile = null; 
		[SerializeField]
		private UISprite caption_frame_left = null; 
		[SerializeField]
		private UISprite caption_frame_right = null; 
		[SerializeField]
		private UISprite levelImage = null; 
		[SerializeField]
		private UILabel caption = null;
		[SerializeField]
		private UISprite sign = null;

		//
		private UILevelState levelState = UILevelState.level_Close;

		/// <summary>
		/// Sets the state of the level.
		/// </summary>
		/// <param name="currentLevelState">Current level state.</param>
		public void SetLevelState(UILevelState currentLevelState)
		{
			// The state is stored before the sprites change. LevelUIClickController reads it to
			// decide what a tap does.
			levelState = currentLevelState;
			
			switch(currentLevelState)
			{
			// These sprite names must exist in the tile's NGUI atlas.
			case UILevelState.level_Complete :
			{
				// Changing Sprite's nicknames
				frame_tile.spriteName = "complete_level_tile";
				frame_left.spriteName = "complete_level_side";
				frame_right.spriteName = "complete_level_side";
				caption_frame_tile.spriteName = "complete_caption_level_tile";
				caption_frame_left.spriteName = "complete_caption_level_side";
				caption_frame_right.spriteName = "complete_caption_level_side";

				// Sign
				sign.spriteName = "done";
				sign.enabled = true;
			}
			break;
			
			// Open and Close hide the sign without changing its spriteName.
			case UILevelState.level_Open :
			{
				// Changing Sprite's nicknames
				frame_tile.spriteName = "base_level_tile";
				frame_left.spriteName = "base_level_side";
				frame_right.spriteName = "base_level_side";
				caption_frame_tile.spriteName = "btn_basic_tile";
				caption_frame_left.spriteName = "btn_basic_side";
				caption_frame_right.spriteName = "btn_basic_side";

				// Sign
				sign.enabled = false;
			}
			break;
			
			// Close, Lock and Hidden share the closed frame. Lock and Hidden both show the lock
			// sign, so a hidden level looks the same as a locked one.
			case UILevelState.level_Close :
			{
				// Changing Sprite's nicknames
				frame_tile.spriteName = "close_level_tile";
				frame_left.spriteName = "close_level_side";
				frame_right.spriteName = "close_level_side";
				caption_frame_tile.spriteName = "close_caption_level_tile";
				caption_frame_left.spriteName = "close_caption_level_side";
				caption_frame_right.spriteName = "close_caption_level_side";

				// Sign
				sign.enabled = false;
			}
			break;
			
			case UILevelState.level_Lock :
			{
				// Changing Sprite's nicknames
				frame_tile.spriteName = "close_level_tile";
				frame_left.spriteName = "close_level_side";
				frame_right.spriteName = "close_level_side";
				caption_frame_tile.spriteName = "close_caption_level_tile";
				caption_frame_left.spriteName = "close_caption_level_side";
				caption_frame_right.spriteName = "close_caption_level_side";

				// Sign
				sign.spriteName = "lock";
				sign.enabled = true;
			}
			break;
			
			case UILevelState.level_Hidden :
			{
				// Changing Sprite's nicknames
				frame_tile.spriteName = "close_level_tile";
				frame_left.spriteName = "close_level_side";
				frame_right.spriteName = "close_level_side";
				caption_frame_tile.spriteName = "close_caption_level_tile";
				caption_frame_left.spriteName = "close_caption_level_side";
				caption_frame_right.spriteName = "close_caption_level_side";

				// Sign
				sign.spriteName = "lock";
				sign.enabled = true;
			}
			break;
			}
		}

		/// <summary>
		/// Gets the state of the level.
		/// </summary>
		/// <returns>The level state.</returns>
		public UILevelState GetLevelState()
		{
			return levelState;
		}
			
		/// <summary>
		/// Sets the level caption.
		/// </summary>
		/// <param name="strCaption">String caption.</param>
		public void SetLevelCaption(string strCaption)
		{
			// caption is not null-checked and must be assigned.
			caption.text = strCaption;
		}

		/// <summary>
		/// Sets the background image.
		/// </summary>
		/// <param name="imgAtlasName">Image atlas name.</param>
		/// <param name="bSizeAsInPrefab">If set to <c>true</c> size of current image as size in prefab.</param>
		public void SetBackgroundImage(string imgAtlasName, bool bSizeAsInPrefab)
		{
			// The size is read before the sprite swap so it can be restored when bSizeAsInPrefab
			// is true. With false, the size after the swap is kept.
			int width = levelImage.width, height = levelImage.height;
			levelImage.spriteName = imgAtlasName;
			if (bSizeAsInPrefab)
			{
				levelImage.width = width;
				levelImage.height = height;
			}
		}

		/// <summary>
		/// Fires when press or un-press UI element.
		/// </summary>
		void OnPress(bool isPress)
		{
			//
			Color pressColor = new Color(0.7176471f, 0.6392157f, 0.48235294f);
			//
			if (isPress)
			{
				// The pressed tint covers only the frame and caption frame sprites. The image,
				// caption and sign keep their color, and release always resets to white.
				this.frame_tile.color = pressColor;
				this.frame_left.color = pressColor;
				this.frame_right.color = pressColor;
				this.caption_frame_tile.color = pressColor;
				this.caption_frame_left.color = pressColor;
				this.caption_frame_right.color = pressColor;
			}
			else
			{
				this.frame_tile.color = Color.white;
				this.frame_left.color = Color.white;
				this.frame_right.color = Color.white;
				this.caption_frame_tile.color = Color.white;
				this.caption_frame_left.color = Color.white;
				this.caption_frame_right.color = Color.white;
			}
		}
	}
}
