/*
 * Shows one pack entry in a pack list. SetItemState picks the ribbon, cross and circle mask look
 * for a locked, open or completed pack and stores both flags for the two getters. A click on an
 * open pack stores its index as the current pack and loads the level selection scene. The click
 * decision reads openness from PackConfigManager rather than from the flag stored here.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class UIPackItemController : MonoBehaviour
    {
        private string txtOpenRibbonSpriteName = "ribbon_open";
        private string txtCloseRibbonSpriteName = "ribbon_close";
        private string txtCircleMaskCompleteSpriteName = "circle_mask_complete";
        private string txtCircleMaskOpenSpriteName = "circle_mask_open";
        
        public UISprite ribbonSprite;
        public UILabel packNameLabel;
        public UISprite ribbonCloseCrossSprite;
        public UISprite circleMaskSprite;
		public UISprite gameImageSprite;

        private bool isOpen;
        private bool isComplete;

        /// <summary>
        /// Defaults to 0 and must be set through PackIndex before clicks are meaningful.
        /// </summary>
        private int packIndex;

        public int PackIndex
        {
            get { return packIndex; }
            set { packIndex = value; }
        }

        void Awake()
        {
            // Every item starts with the locked look until its owner applies the real state.
            SetItemState(false, false);
        }

        public void OnClick()
        {
            // if pack is locked - exit
            if (!PackConfigManager.Instance.GetPackByIndex(packIndex).IsPackOpen)
            {
                // Locked packs ignore the click entirely.
                return;
            }

            // else load selected pack
            PackConfigManager.Instance.ActualPackIndex = packIndex;
            Application.LoadLevel("SelectLevelMenu");
        }


        public string PackName
        {
            get { return packNameLabel.text; }
            set { packNameLabel.text = value; }
        }

        public void SetItemState(bool bIsOpen, bool bIsComplete)
        {
            isOpen = bIsOpen;
            isComplete = bIsComplete;

            // Completion only matters for open packs. A locked pack always shows the open mask at
            // 0.1 alpha, whatever bIsComplete says, though the flag is still stored.
            if (isOpen)
            {
                ribbonSprite.spriteName = txtOpenRibbonSpriteName;
                ribbonCloseCrossSprite.enabled = false;

                if (isComplete)
                {
                    circleMaskSprite.spriteName = txtCircleMaskCompleteSpriteName;
                    circleMaskSprite.alpha = 1f;
                }
                else // OPEN
                {
                    circleMaskSprite.spriteName = txtCircleMaskOpenSpriteName;
                    // An open but incomplete pack dims the mask to 0.4, while a completed one
                    // shows the complete mask fully opaque.
                    circleMaskSprite.alpha = 0.4f;
                }
            }
            else
            {
                ribbonSprite.spriteName = txtCloseRibbonSpriteName;
                ribbonCloseCrossSprite.enabled = true;

                circleMaskSprite.spriteName = txtCircleMaskOpenSpriteName;
                circleMaskSprite.alpha = 0.1f;
            }
        }

        public bool IsPackOpen()
        {
            return isOpen;
        }

        public bool IsPackComplete()
        {
            return isComplete;
        }
    }
}
