/*
 * Builds a vertical column of inventory cells from a prefab. Each cell is sized and placed
 * relative to a background sprite and a caption label, and the cell controllers are returned in
 * order from top to bottom. If cellCount is zero, the result is an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EscapeEngine.UILogic
{
    public class InventoryCellBuilder : MonoBehaviour
    {

        [SerializeField]
        private UISprite backgroundPanel;
        [SerializeField]
        private UILabel topCaption;
        [SerializeField]
        private GameObject cellPrefab;
        [SerializeField]
        private int cellCount = 6;
        [SerializeField]
        private int cellDYOffset;
        [SerializeField]
        private float startDYspace;
        [SerializeField]
        private int cellWidthBgOffset = 4;
        [SerializeField]
        private float cellActiveSpace = 540;

        private float scaleFactor;

        private const int maxCellWidth = 110;

        public List<UICellItemController> BuildCellsUIAndGetList()
        {
            List<UICellItemController> resultList = new List<UICellItemController>();

            // Anchors and sizes are refreshed first, so the width and height read below match the
            // current layout.
            backgroundPanel.GetComponent<UISprite>().UpdateAnchors();
            backgroundPanel.GetComponent<UISprite>().Update();
            topCaption.Update();

            // Spacing is scaled against a reference height of 640. A background 1280 high gives 2,
            // so a startDYspace of 10 becomes 20 below the bottom edge of the caption.
            scaleFactor = backgroundPanel.height / 640.0f;

            Vector3 topPosition = topCaption.transform.localPosition + Vector3.down * ((float)topCaption.height / 2 + startDYspace * scaleFactor);
            topPosition.x = 0;
            GameObject _cell;
            for (int i = 0; i < cellCount; ++i)
            {
                _cell = Instantiate(cellPrefab);
                _cell.transform.parent = this.gameObject.transform;
                _cell.transform.localScale = cellPrefab.transform.localScale;
                _cell.transform.localRotation = cellPrefab.transform.localRotation;
                UISprite _sprite = _cell.GetComponent<UISprite>();
                // The background width minus the offset on both sides, capped at 110. For example,
                // 300 - 8 = 292 becomes 110.
                _sprite.width = backgroundPanel.width - cellWidthBgOffset * 2;
                if (_sprite.width > maxCellWidth)
                {
                    _sprite.width = maxCellWidth;
                }
                // The division runs first and 1 is added after it: 540 / 6 + 1 = 91.
                _sprite.height = (int)(cellActiveSpace / cellCount + 1);
                // Cell i is centred height/2 + i*(height + cellDYOffset) below topPosition. With a
                // height of 91 and an offset of 5, integer division places the first cell at 45
                // and the second at 141.
                _cell.transform.localPosition = topPosition + Vector3.down * (_sprite.height / 2 + i * (_sprite.height + cellDYOffset));
                _cell.GetComponent<UICellItemController>().InitCell(_sprite.width, _sprite.height);
                resultList.Add(_cell.GetComponent<UICellItemController>());
            }

            return resultList;
        }
    }

}
