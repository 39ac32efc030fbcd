using System;
using UnityEngine;

namespace EscapeEngine
{
    /// <summary>
    ///  Класс, описывающий игровой объект, не привязанный к локации (То есть находящийся в инвентаре )
    /// </summary>
    [ExecuteInEditMode]
    public class InventoryObject : InteractiveObject, ISerializableObject
    {

        #region Новые публичные события
        /// <summary>
        /// Событие изменения статуса выделения
        /// </summary>
        public event Action<InventoryObject, bool> SelectionChanged;

        #endregion 

        #region состояние активации/выделенности/неактивности  и связанный с этим интерфейс

        /// <summary>
        ///  Свойство, определяющее, был ли объект выделен
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// Состояние выделения
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnSelectedChanged(value);
                }
            }
        }

        #endregion

        /// <summary>
        /// Set by the add actions; the cell selects the item once, when it lands, and clears it.
        /// </summary>
        public bool selectWhenFinish;

        /// <summary>
        /// Флаг, определяющий, была ли нажата кнопка мыши когда-либо
        /// </summary>
        private bool _isClicked;

        private bool needAnimation = true;
        public bool NeedAnimation
        {
            get { return needAnimation; }
            set { needAnimation = value; }
        }

        [SerializeField] private bool AutoSizeScale = true;
        /// <summary>
        /// Инициализация объекта в ходе запуска программы
        /// </summary>
        private void Awake()
        {
            // The widget is forced to 75 by 75 pixels so that inventory cells all have the same
            // size; UIWidget is always present because the base class requires it.
            if (AutoSizeScale)
            {
                var widget = GetComponent<UIWidget>();
                widget.width = 75;
                widget.height = 75;
            }
        }

        /// <summary>
        /// Вызов операции, соответствующей щелчку на предмет
        /// </summary>
        public override void OnClick()
        {
            var selectedItem = Inventory.Instance.SelectedObject;
            // Equals(null) catches an item that has been destroyed but is still referenced.
            if ((selectedItem != null) && (!selectedItem.Equals(null)))
            {
                ProcessOperations(selectedItem);
                // Checked again because the operations may have destroyed the item or changed the
                // selection.
                if ((selectedItem != null) && (!selectedItem.Equals(null)) && (selectedItem == this))
                {
                    selectedItem.IsSelected = false;
                }
                // While another item is selected, a click only combines the two and never raises
                // the click events for this item.
                return;
            }

            var gameEvent = GameplayEvent.SimpleClick;
            ProcessOperations(gameEvent);
            if (_isClicked)
                gameEvent = GameplayEvent.NotFirstClick;
            else
            {
                _isClicked = true;
                gameEvent = GameplayEvent.FirstClick;
            }
            ProcessOperations(gameEvent);

            // Unity's overloaded comparison is false once an operation has destroyed this object.
            if (this != null)
                IsSelected = true;

        }

        /// <summary>
        /// Метод обработки события выделения, являющегося членом коллекции событий выделения наследников InventoryObject. 
        /// </summary>
        /// <param name="isSelected">если <c>true</c>, то объект выделен</param>
        private void OnSelectedChanged(bool isSelected)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, isSelected);
        }


        #region Сериализация

        /// <summary>
        /// Сериализация
        /// </summary>
        public void Save()
        {
            var serializer = new InventoryObjectSerialization();

            serializer.ID = ID.ID;
            serializer.isClicked = _isClicked;
            serializer.isActive = IsActive;
            serializer.isVisible = IsVisible;

            string fileName = System.IO.Path.Combine(Application.persistentDataPath,
                "SavedData/InventoryObjects/IO" + ID.ID + ".xml");
            serializer.WriteFile(fileName);
        }

        /// <summary>
        /// Десериализация
        /// </summary>
        public void Restore(IXmlSerialization settings)
        {
            var serialization = (InventoryObjectSerialization) settings;
            _isClicked = serialization.isClicked;
            IsActive = serialization.isActive;
            IsVisible = serialization.isVisible;
        }

        #endregion
        

        #region Инициализация игрового действия инвентарного объекта. Если действие совпадет с имеющимися инвентарными объектами действия, то сработает переопределенный метод. Иначе сработает общий метод

        protected override bool InvokeGameplayAction(GameplayAction gameAction)
        {
            Type gameActionType = gameAction.GetType();
            if (gameActionType == typeof (AddObjectToInventory))
            {
                // Unlike GameplayObject, this class turns sorting back on for
                // RemoveObjectAndAddObjectToInventory.
                Inventory.Instance.NeedSorting = false;
                return InvokeGameplayAction(gameAction, new object[] {gameObject});
            }

            if (gameActionType == typeof(RemoveObjectAndAddObjectToInventory))
            {
                Inventory.Instance.NeedSorting = true;
                return InvokeGameplayAction(gameAction, new object[] { gameObject });
            }

            return base.InvokeGameplayAction(gameAction);
        }

        #endregion
    }
}
