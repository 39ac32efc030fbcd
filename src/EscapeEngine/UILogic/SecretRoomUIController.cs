/*
 * Stores a package state for a secret room entry and sets its caption text. The state is only
 * saved and returned; nothing in this class changes the display because of it.
 */
using UnityEngine;
using Event = Spine.Event;

namespace EscapeEngine.UILogic
{
    public class SecretRoomUIController : MonoBehaviour
    {
        [SerializeField]
        public UILabel caption;

        private UIPackageInState packageInState;

        void Start()
        {
        }

        public void SetPackageState(UIPackageInState newState)
        {
            packageInState = newState;
        }

        public UIPackageInState GetPackageInState()
        {
            return packageInState;
        }

        public void SetCaption(string strCaption)
        {
            // The caption is optional, and without one the text is ignored.
            if(caption!=null)
                caption.text = strCaption;
        }
    }
}
