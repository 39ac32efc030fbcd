/*
 * Holds a left and a right mentor view for the mentor panel and tracks which side was last chosen.
 * ShowLeftMentor and ShowRightMentor activate one view, deactivate the other and resync.
 * SetActualInformation syncs the text and the continue button and label state between the two
 * sides, so both show the same content.
 */
using UnityEngine;

namespace EscapeEngine
{
    public class MentorLeftRightController : MonoBehaviour
    {
        [SerializeField] private GameObject leftMentor;
        [SerializeField] private UILabel leftMentorTextLabel;
        [SerializeField] private MentorContinueLabel leftContinueLabel;
        [SerializeField] private MentorContinueButton leftContinueButton;

        [SerializeField] private GameObject rightMentor;
        [SerializeField] private UILabel rightMentorTextLabel;
        [SerializeField] private MentorContinueLabel rightContinueLabel;
        [SerializeField] private MentorContinueButton rightContinueButton;
        
        private string currentText;

        /// <summary>
        /// Last chosen side, true by default; ShowMentor uses it to decide whether to reactivate
        /// the left view.
        /// </summary>
        private bool isRightMentorActive = true;

        public void ShowLeftMentor()
        {
            if(leftMentor != null)
            {
                leftMentor.SetActive(true);
            }

            if(rightMentor != null)
            {
                rightMentor.SetActive(false);
            }

            isRightMentorActive = false;
            SetActualInformation();
        }
        
        public void ShowRightMentor()
        {
            if(rightMentor != null)
            {
                rightMentor.SetActive(true);
            }

            if(leftMentor != null)
            {
                leftMentor.SetActive(false);
            }

            isRightMentorActive = true;
            SetActualInformation();
        }

        public void SetActualInformation()
        {
            rightContinueButton.SetSameValue(leftContinueButton);

            // The left label takes the right label's text, so text written to the right label is
            // the source for both.
            leftMentorTextLabel.text = rightMentorTextLabel.text;

            rightContinueLabel.SetSameValue(leftContinueLabel);
        }

        /// <summary>
        /// Only the left view is switched off here; the right view stays as it is.
        /// </summary>
        public void HideMentor()
        {
            leftMentor.SetActive(false);
        }

        public void ShowMentor()
        {
            if (!isRightMentorActive)
            {
                leftMentor.SetActive(true);
            }
        }
        
        public bool IsLeftMentorActive()
        {
            return leftMentor.activeSelf;
        }
        
        public bool IsRightMentorActive()
        {
            return rightMentor.activeSelf;
        }

        /// <summary>
        /// Activates one view without hiding the other or changing isRightMentorActive.
        /// </summary>
        public void SetSimpleActiveMentor(bool isRight)
        {
            if (isRight)
            {
                rightMentor.SetActive(true);
            }
            else
            {
                leftMentor.SetActive(true);
            }
        }

        public void SetActiveBoth()
        {
            rightMentor.SetActive(true);
            leftMentor.SetActive(true);
        }
    }
}
