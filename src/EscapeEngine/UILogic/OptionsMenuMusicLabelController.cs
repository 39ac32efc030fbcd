/*
 * Keeps the UILabel on the same object in step with the music mute flag. It subscribes to the
 * options controller's music event in Start, sets the caption at once, and unsubscribes in
 * OnDestroy.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class OptionsMenuMusicLabelController : MonoBehaviour
    {
        [SerializeField]
        private OptionsMenuController optMenuController;
    
        void Start()
        {
            optMenuController.eventOnMusicChange += CheckMusicCaption;
            CheckMusicCaption();
        }

        void OnDestroy()
        {
            optMenuController.eventOnMusicChange -= CheckMusicCaption;
        }


        private void CheckMusicCaption()
        {
            if (GameManager.Instance.AudioManager.MuteMusic)
            {
                GetComponent<UILabel>().text = Localization.Get("music_off");
            }
            else
            {
                GetComponent<UILabel>().text = Localization.Get("music_on");
            }
        }
    }
}
