/*
 * Keeps a label showing the collected item count. Start shows the current value and subscribes to
 * changes, and OnDestroy unsubscribes through the manager cached in Start.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class UIItemsCountCaptionController:MonoBehaviour
    {

        private GameManager manager;

        void Start()
        {
            updateText(GameManager.Instance.CollectedItemsCount);
            GameManager.Instance.onItemsCountChanged += updateText;
            manager = GameManager.Instance;
        }

        void updateText(int count)
        {
            this.gameObject.GetComponent<UILabel>().text = count.ToString();
        }

        void OnDestroy()
        {
            if (manager != null)
            {
                manager.onItemsCountChanged -= updateText;
            }
        }
    }
}
