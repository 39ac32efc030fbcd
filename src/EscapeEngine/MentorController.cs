/*
 * Drives the mentor panel, which shows localized instruction text one part at a time. Static
 * methods reach the scene's controller, found by tag or registered in Start, and forward to
 * instance methods. ShowInstructionText splits the text into parts. Each click on the lock screen
 * or a continue button advances one part, and stepping past the last part hides the panel. After
 * every text change, MentorLeftRightController.SetActualInformation keeps the two mentor views in
 * step.
 */
using UnityEngine;

namespace EscapeEngine
{
	public class MentorController : MonoBehaviour
	{
		private static MentorController _mentorController;
		/// <summary>
		/// Lazily finds the controller on the object tagged kMentorPanel and stays null if no such
		/// object exists; only HideGameMentor checks for null.
		/// </summary>
		private static MentorController mentorController 
		{
			get{
				if(_mentorController == null)
				{
					GameObject gameObj = GameObject.FindGameObjectWithTag(TagConstants.kMentorPanel);
					if (gameObj!=null)
					{
						_mentorController = gameObj.GetComponent<MentorController>();
					}
				}
				return _mentorController;
			}
		}

		[SerializeField]
		private UILabel mentorTextLabel;
		
		[SerializeField]
		private MentorContinueButton continueButton;

		[SerializeField]
		private MentorContinueButton continueLeftMentorButton;

		[SerializeField]
		private MentorContinueLabel continueLabel;

		[SerializeField]
		private MentorLockScreen lockScreen;

		public bool ActivateMentorOnStart;
		
		[SerializeField]
		[HideInInspector]
		private string StartMentorInstruction;

		[SerializeField]
		private MentorLeftRightController mentorLeftRightController;
		
		private string[] _instructions;
		
		/// <summary>
		/// Guards ShowMentor and HideMentor against repeat calls; Start seeds it from the object's
		/// activeSelf.
		/// </summary>
		private bool _isMentorActive;
		[SerializeField] private GameObject MentorHider;
		private bool wasHiderActivate = false;
		private bool startShowText = false;

		/// <summary>
		/// Index of the text part on screen; ShowInstructionText resets it to 0 and each click
		/// raises it.
		/// </summary>
		private int _currentTextPathIndex = 0;
		
		public static void ShowGameMentor ()
		{
			mentorController.ShowMentor();
		}

		public static void ShowGameMentor(string instructionText)
		{
			mentorController.ShowMentor(instructionText);
		}
		
		public static void HideGameMentor()
		{
			if(mentorController != null)
			{
				mentorController.HideMentor();
			}
		}
		
		public static void ShowInstruction(string instructionText)
		{
			mentorController.ShowInstructionText(instructionText);
		}

		public static void ShowLeftMentor()
		{
			mentorController.ShowLeftMentors();
		}

		public static void ShowRightMentor()
		{
			mentorController.ShowRightMentors();
		}
		
		#region MONOBEHAVIOUR
		
		void Start()
		{
			_isMentorActive = gameObject.activeSelf;
			
			continueButton.OnMentorContinueButtonClickEvent += HandleOnMentorContinueButtonClickEvent;
			
			if (continueLeftMentorButton != null)
			{
				continueLeftMentorButton.OnMentorContinueButtonClickEvent += HandleOnMentorContinueButtonClickEvent;
			}
			
			lockScreen.OnMentorLockScreenClickEvent += HandleOnMentorLockScreenClickEvent;

			// Start registers this instance directly, so the static accessor need not search by
			// tag.
			_mentorController = this;

			if (ActivateMentorOnStart)
			{
				this.ShowMentor(StartMentorInstruction);
			}
			else
			{
				HideMentor ();
			}
		}
		
		void OnDestroy()
		{
			lockScreen.OnMentorLockScreenClickEvent -= HandleOnMentorLockScreenClickEvent;
			continueButton.OnMentorContinueButtonClickEvent -= HandleOnMentorContinueButtonClickEvent;
			
			if (continueLeftMentorButton != null)
			{
				continueLeftMentorButton.OnMentorContinueButtonClickEvent -= HandleOnMentorContinueButtonClickEvent;
			}
		}
		
		#endregion

		#region HANDLERS

		private void HandleOnMentorLockScreenClickEvent (MentorLockScreen sender)
		{
			_currentTextPathIndex++;
			SwitchToTextPart(_currentTextPathIndex);
		}

		private void HandleOnMentorContinueButtonClickEvent (MentorContinueButton sender){
			_currentTextPathIndex++;
			SwitchToTextPart(_currentTextPathIndex);
		}

		#endregion

		#region PUBLIC_METHODS
		/// <summary>
		/// If the panel is already shown only the text is replaced; otherwise ShowMentor shows
		/// the panel first.
		/// </summary>
		public void ShowMentor(string instructionText)
		{
			if (_isMentorActive)
			{
				ShowInstructionText(instructionText);
				return;
			}
			
			ShowMentor();
			ShowInstructionText(instructionText);
			lockScreen.Activate();
		}

		public void ShowMentor()
		{
			if(_isMentorActive){return;}
			_isMentorActive = true;
			gameObject.SetActive(true);
			mentorLeftRightController.ShowMentor();
			lockScreen.Activate();
		}

		public void HideMentor()
		{
			if(!_isMentorActive){return;}
			_isMentorActive = false;
			gameObject.SetActive(false);
			mentorLeftRightController.HideMentor();
			MentorHider.SetActive(false);
		}

		public void ShowInstructionText(string instructionText)
		{
			_currentTextPathIndex = 0;
			// The localized text is split on the <tc> marker with empty pieces dropped: "A<tc>B"
			// gives two parts, and "<tc>A" gives one.
			_instructions = Localization.Get(instructionText).Split(new string[]{"<tc>"}, System.StringSplitOptions.RemoveEmptyEntries);
			startShowText = true;
			SwitchToTextPart(_currentTextPathIndex);
			mentorLeftRightController.SetActualInformation();
		}
		#endregion
		
		#region PRIVATE_METHODS

		private void SwitchToTextPart(int textPartIndex){
			// Needs _instructions filled by ShowInstructionText. For two parts, the first click
			// shows part 1, and the second reaches index 2 and hides the mentor.
			if(textPartIndex < _instructions.Length){
				mentorTextLabel.text = _instructions[textPartIndex];
				// The tap sound plays for every part after the first and once more when the text
				// ends.
				if (textPartIndex != 0)
				{
					GameManager.Instance.AudioManager.PlaySound("Tap the screen");
				}
				continueButton.Activate();
				continueLabel.Activate();
				lockScreen.Activate();
			}else{
				continueButton.Deactivate();
				lockScreen.Deactivate();
				GameManager.Instance.AudioManager.PlaySound("Tap the screen");
				MentorController.HideGameMentor();
			}
			mentorLeftRightController.SetActualInformation();
		}

		public void ShowLeftMentors()
		{
			mentorLeftRightController.ShowLeftMentor();
			// The side is switched before ShowMentor, so it changes even when the panel is already
			// shown and ShowMentor returns early.
			ShowMentor();
		}

		public void ShowRightMentors()
		{
			mentorLeftRightController.ShowRightMentor();
			ShowMentor();
		}
		#endregion
	}
}
