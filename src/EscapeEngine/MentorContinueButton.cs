using System;
using UnityEngine;

namespace EscapeEngine
{
    /// <summary>
    /// The guide's continue button; NGUI sends OnClick to it while it is active, and each click
    /// advances the guide by one part.
    /// </summary>
    public class MentorContinueButton : MonoBehaviour
    {
        public event Action<MentorContinueButton> OnMentorContinueButtonClickEvent;

        public void Activate()
        {
            gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Copies this button's shown state onto other (the right copy onto the left one).
        /// </summary>
        public void SetSameValue(MentorContinueButton other)
        {
            other.gameObject.SetActive(gameObject.activeSelf);
        }

        private void OnClick()
        {
            if (OnMentorContinueButtonClickEvent != null)
            {
                OnMentorContinueButtonClickEvent(this);
            }
        }
    }
}
