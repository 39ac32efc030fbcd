using UnityEngine;

namespace EscapeEngine
{
    /// <summary>
    /// The guide's "continue" caption, shown together with the continue button.
    /// </summary>
    public class MentorContinueLabel : MonoBehaviour
    {
        public void Activate()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Copies this label's shown state onto other (the right copy onto the left one).
        /// </summary>
        public void SetSameValue(MentorContinueLabel other)
        {
            other.gameObject.SetActive(gameObject.activeSelf);
        }
    }
}
