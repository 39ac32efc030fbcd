/*
 * Shows one purchasable pack tile as locked or purchased. On Start it maps the tile's purchase
 * type to a pack number from 1 to 3, asks PackConfigManager whether that pack is open, and passes
 * the matching state to SetPackState. SetPackState stores the state and then changes the frame
 * sprites, the caption and whether the background and sign are shown. Any other purchase type
 * skips the lookup, so no state is set at start.
 */
using Spine;
using UnityEngine;
using Event = Spine.Event;

namespace EscapeEngine.UILogic
{
    public class PackUIController : MonoBehaviour
    {
        [SerializeField]
        private UISprite frame_tile;
        [SerializeField]
        private UISprite frame_left;
        [SerializeField]
        private UISprite frame_right;
        [SerializeField]
        private UISprite background;
        [SerializeField]
        private UISprite sign;
        [SerializeField]
        public UISprite packImage;
        [SerializeField]
        public UILabel caption;


        public PurchaseIDType purchaseType;

        private UIPackState packState;

        // Use this for initialization
        void Start()
        {
            // Zero marks a purchase type that is not one of the three packs, and the whole pack
            // lookup below is skipped for it.
            int index = 0;

            switch (purchaseType)
            {
                // Pack1 to Pack3 map to the numbers GetPackByIndex expects, so Pack2 looks up pack
                // 2.
                case PurchaseIDType.Pack1: index = 1; break;
                case PurchaseIDType.Pack2: index = 2; break;
                case PurchaseIDType.Pack3: index = 3; break;
            }

            if(index != 0)
            {
                Debug.Log(string.Format("PackUIController: {0} IsPackOpen: {1}",purchaseType.ToString(), PackConfigManager.Instance.GetPackByIndex(index).IsPackOpen.ToString()));

                // An open pack is shown as purchased and a closed one as locked.
                if(PackConfigManager.Instance.GetPackByIndex(index).IsPackOpen)
                {
                    this.SetPackState(UIPackState.pack_Purchased);
                }
                else
                {
                    this.SetPackState(UIPackState.pack_Lock);
                }
            }
        }

        /// <summary>
        /// Stores the new state, which GetPackState later returns, and changes the tile's visuals
        /// to match it.
        /// </summary>
        public void SetPackState(UIPackState newState)
        {
            packState = newState;

            Debug.Log(string.Format("PackUIController SetPackState {0}:{1}", newState, purchaseType));

            Vector3 textPosition = caption.transform.localPosition;

            UIButton buttonElement = this.gameObject.GetComponent<UIButton>();

            switch (newState)
            {
                case UIPackState.pack_Lock:
                    // The locked caption comes from a per-pack localization key; for any other
                    // purchase type the caption keeps its previous text.
                    if (purchaseType == PurchaseIDType.Pack1) caption.text = Localization.Get("bonus_pack_1");
                    else if (purchaseType == PurchaseIDType.Pack2) caption.text = Localization.Get("bonus_pack_2");
                    else if (purchaseType == PurchaseIDType.Pack3) caption.text = Localization.Get("bonus_pack_3");

                    // The locked and purchased looks use the same three frame slots with "base" or
                    // "complete" sprites, and the side sprite is used for both the left and right
                    // edges.
                    frame_tile.spriteName = "base_level_tile";
                    frame_left.spriteName = "base_level_side";
                    frame_right.spriteName = "base_level_side";
                    // The background and sign are shown only in the purchased state.
                    background.enabled = false;
                    sign.enabled = false;
                    break;

                case UIPackState.pack_Purchased:
                    caption.text = Localization.Get("purchased");
                    caption.enabled = true;
                    caption.text = Localization.Get("purchased");
                    frame_tile.spriteName = "complete_level_tile";
                    frame_left.spriteName = "complete_level_side";
                    frame_right.spriteName = "complete_level_side";
                    background.enabled = true;
                    sign.enabled = true;
                    break;

                // The three download states only hide the background and sign, so the frame
                // sprites and caption keep whatever an earlier state set.
                case UIPackState.pack_Downloading:
                    background.enabled = false;
                    sign.enabled = false;
                    break;
                case UIPackState.pack_PauseDownloading:
                    background.enabled = false;
                    sign.enabled = false;
                    break;
                case UIPackState.pack_FailDownloading:
                    background.enabled = false;
                    sign.enabled = false;
                    break;
            }
        }

        public void SetDownloadingProgress(int value)
        {
        }

        /// <summary>
        /// Returns the last state passed to SetPackState, or the enum's default if it was never
        /// called.
        /// </summary>
        public UIPackState GetPackState()
        {
            return packState;
        }

        public void SetCaption(string strCaption)
        {

            caption.text = strCaption;
        }


        /// <summary>
        /// Swaps the sprite on packImage. When bSizeAsInPrefab is true, the width and height read
        /// before the swap are written back, so the tile keeps its prefab size whatever the new
        /// sprite's size is.
        /// </summary>
        private void SetBackgroundImage(string imgAtlasName, bool bSizeAsInPrefab)
        {
            int w = packImage.width;
            int h = packImage.height;

            packImage.spriteName = imgAtlasName;

            if (bSizeAsInPrefab)
            {
                packImage.width = w;
                packImage.height = h;
            }
        }
    }
}
