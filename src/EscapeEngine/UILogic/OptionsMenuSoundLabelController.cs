/*
 * Keeps the UILabel on the same object in step with the SFX mute flag. It subscribes to the
 * options controller's sound event in Start, sets the caption at once, and unsubscribes in
 * OnDestroy.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class OptionsMenuSoundLabelController : MonoBehaviour
    {
        [SerializeField]
        private OptionsMenuController optMenuController;

        void Start()
        {
            optMenuController.eventOnSoundChange += CheckSoundCaption;
            CheckSoundCaption();
           
        }

        void OnDestroy()
        {
            optMenuController.eventOnSoundChange -= CheckSoundCaption;
        }

        private void CheckSoundCaption()
        {
            if (GameManager.Instance.AudioManager.MuteSFX)
            {
                GetComponent<UILabel>().text = Localization.Get("sound_fx_off");
            }
            else
            {
                GetComponent<UILabel>().text = Localization.Get("sound_fx_on");
            }
        }
    }
}
