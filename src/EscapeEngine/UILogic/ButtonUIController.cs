/*
 * Sizes and positions a three-part button once at startup from the font configuration of the
 * current language. Start picks the config block for buttonType, sets the label font size and
 * BoxCollider to the full configured size, then shrinks the centre sprite so the two side sprites
 * fit inside that width and places them at its edges. Finally the whole button moves left or right
 * by the configured distance. A BoxCollider on this object and a UILabel in its children are
 * required.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class ButtonUIController: MonoBehaviour
	{
		public enum ButtonType{
			BaseButton,
			SpecialButton1,
			SpecialButton2,
			BigButton
		}

		public enum ShiftPositionVector{
			Center,
			Left,
			Right
		}

		public ButtonType 			buttonType;
		public ShiftPositionVector	shiftPositionVector;

		public	UISprite leftBackground;
		public	UISprite background;
		public	UISprite rightBackground;

		private int	fontSize;

		private	int	buttonWidth;

		private	int	buttonHeight;

		private	int	shiftDistance;

		private	float	fontPercentSize;

		private	float	bgPercentSize;

		/// <summary>
		/// Overlap in units between the centre tile and each side piece; it is counted twice when
		/// shrinking the centre and once in each side offset.
		/// </summary>
		private	int	additionalShifButtonPartPosition = 5;
		
		void Start ()
		{
			// Button text
			UILabel		buttonLabel = GetComponentInChildren<UILabel>();
			// Button background: fall back to the first child sprite if not assigned
			if (background == null)
			{
				background = GetComponentInChildren<UISprite>();
			}
			// All four button types read from this same language config; only the block chosen
			// below differs.
			Language languageData = ((FontConfig)SettingsSystem.ApplicationSettings.Get(typeof(FontConfig))).GetLanguageConfig();
			if (buttonType == ButtonType.BaseButton) 
			{
				fontSize = languageData.UIBaseButtonConfig.GetFontSize();
				buttonWidth = languageData.UIBaseButtonConfig.GetBackgroundWidth();
				buttonHeight = languageData.UIBaseButtonConfig.GetBackgroundHeight();
				shiftDistance = languageData.UIBaseButtonConfig.GetShiftDistance();
			}
			else 
			if (buttonType == ButtonType.SpecialButton1)
			{
				fontSize = languageData.UISpecialButton1Config.GetFontSize();
				buttonWidth = languageData.UISpecialButton1Config.GetBackgroundWidth();
				buttonHeight = languageData.UISpecialButton1Config.GetBackgroundHeight();
				shiftDistance = languageData.UISpecialButton1Config.GetShiftDistance();
			}
			else
			if (buttonType == ButtonType.SpecialButton2)
			{
				fontSize = languageData.UISpecialButton2Config.GetFontSize();
				buttonWidth = languageData.UISpecialButton2Config.GetBackgroundWidth();
				buttonHeight = languageData.UISpecialButton2Config.GetBackgroundHeight();
				shiftDistance = languageData.UISpecialButton2Config.GetShiftDistance();
			}
			else
			if (buttonType == ButtonType.BigButton)
			{
				fontSize = languageData.UIBigButtonConfig.GetFontSize();
				buttonWidth = languageData.UIBigButtonConfig.GetBackgroundWidth();
				buttonHeight = languageData.UIBigButtonConfig.GetBackgroundHeight();
				shiftDistance = languageData.UIBigButtonConfig.GetShiftDistance();
			}
			else
			{
				// Reached only for a value outside the four named types; it falls back to the base
				// button settings.
				Debug.Log("Incorrect state");
				fontSize = languageData.UIBaseButtonConfig.GetFontSize();
				buttonWidth = languageData.UIBaseButtonConfig.GetBackgroundWidth();
				buttonHeight = languageData.UIBaseButtonConfig.GetBackgroundHeight();
				shiftDistance = languageData.UIBaseButtonConfig.GetShiftDistance();
			}
			buttonLabel.fontSize = fontSize;

			// The collider gets the full configured size before the centre is shrunk, so the side
			// pieces stay inside the clickable area.
			Vector3 	bcSize= gameObject.GetComponent<BoxCollider>().size;
			bcSize.x = buttonWidth;
			bcSize.y = buttonHeight;
			gameObject.GetComponent<BoxCollider> ().size = bcSize;
			if (leftBackground != null && rightBackground != null)
			{
				// Example: width 200 with 14-wide sides gives 200 - (14 + 14 - 10) = 182 for the
				// centre; without both sides the centre keeps the full width.
				buttonWidth = buttonWidth - (leftBackground.width + rightBackground.width - additionalShifButtonPartPosition * 2);
			}
			background.width = buttonWidth;
			background.height = buttonHeight;

			if (leftBackground != null)
			{
				leftBackground.height = buttonHeight;

				// Integer division happens before the vector multiply: with centre 182 and side
				// 14, (182 + 14 - 5) / 2 = 95 units left of the centre.
				leftBackground.transform.localPosition = background.transform.localPosition + Vector3.left*((background.width+leftBackground.width- additionalShifButtonPartPosition)/2);
			}
			if (rightBackground != null)
			{
				rightBackground.height = buttonHeight;

				rightBackground.transform.localPosition = background.transform.localPosition + Vector3.right*((background.width+rightBackground.width - additionalShifButtonPartPosition)/2);
			}
			// Center applies no shift; the move happens once, since Start runs once per object.
			if (shiftPositionVector == ShiftPositionVector.Left) 
			{
				gameObject.transform.localPosition = gameObject.transform.localPosition + Vector3.left * shiftDistance;
			} 
			else 
			if (shiftPositionVector == ShiftPositionVector.Right) 
			{
				gameObject.transform.localPosition = gameObject.transform.localPosition + Vector3.right * shiftDistance;
			}
		}
	}
}
