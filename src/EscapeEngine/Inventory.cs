using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace EscapeEngine
{
    /// <summary>
    /// Инвентарь
    /// </summary>
    public sealed class Inventory : MonoSingleton
    {
        #region events

        /// <summary>
        /// Событие добавления предмета в инвентарь
        /// </summary>
        public event Action<InventoryObject> AddedObject;

        /// <summary>
        /// Событие удаления предмета из инвентаря
        /// </summary>
        public event Action<InventoryObject> RemovedObject;

        #endregion

        /// <summary>
        /// Переменная, хранящая ссылку объекта инвентаря
        /// </summary>
        private static Inventory m_Instance = null;

        /// <summary>
        /// Коллекция всех объектов инвентаря
        /// </summary>
        private List<InventoryObject> _inventoryObjects;

        /// <summary>
        /// Ссылка на выбранный инвентарный объект
        /// </summary>
        public InventoryObject SelectedObject { get; private set; }

        /// <summary>
        ///  Добавленные в инвентарь объекты
        /// </summary>
        private List<InventoryObject> _addedInventoryObjects = new List<InventoryObject>();

        /// <summary>
        /// Все объекты инвентаря
        /// </summary>
        public InventoryObject[] InventoryObjects
        {
            get { return _inventoryObjects.ToArray(); }
        }

        /// <summary>
        /// Объекты, добавленные в инвентарь
        /// </summary>
        public InventoryObject[] AddedInventoryObjects
        {
            get { return _addedInventoryObjects.ToArray(); }
        }

        /// <summary>
        /// Возвращает объекты инвентаря в первоначальное состояние
        /// </summary>
        protected override void Init()
        {
            // FindObjectsOfTypeAll also returns inactive and hidden objects, so items not yet
            // shown are included. Calling this again (Reinit) does not subscribe twice.
            _inventoryObjects = new List<InventoryObject>(
                                Resources.FindObjectsOfTypeAll(typeof(InventoryObject))
                                                            as InventoryObject[]);
            foreach (InventoryObject item in _inventoryObjects)
            {
                item.SelectionChanged -= ItemSelectionChanged;
                item.Removing -= ItemRemoving;
                item.SelectionChanged += ItemSelectionChanged;
                item.Removing += ItemRemoving;
            }
        }
        /// <summary>
        /// Проверяет заполнение инвентаря
        /// </summary>
        public bool IsInventoryFull()
        {
            // The capacity comes from AppSettings; only added objects count toward it.
            var appSettings = (AppSettings) SettingsSystem.ApplicationSettings.Get(typeof (AppSettings));
            int inventoryCount = appSettings.GetCellsInInventoryCount();
            // Full means the count has reached capacity, for example 6 of 6 cells.
            if ((_addedInventoryObjects!= null) && (_addedInventoryObjects.Count >= inventoryCount))
            {
                return true; }
            return false;
        }
        /// <summary>
        ///  Добавление объекта в инвентарь
        /// </summary>
        /// <param name="inventoryObject">добавляющийся объект</param>
        /// <param name="tappedObject">объект сцены, из которого добавляется предмет</param>
        public void AddObject(InventoryObject inventoryObject, GameObject tappedObject)
        {
            // Only objects collected by Reinit can be added; an unknown one is logged and ignored.
            if (_inventoryObjects.IndexOf(inventoryObject) == -1)
            {
                // Equals(null) avoids reading the name of a destroyed object.
                if (!inventoryObject.Equals(null))
                {
                    Debug.Log(string.Format("InventoryObject {0} not found", inventoryObject.gameObject.name));
                }
                return;
            }
            selectedGameplayObjectForInventory = tappedObject;
            inventoryObject.IsActive = true;
            inventoryObject.IsVisible = true;
            // Add does not check for duplicates, so adding the same object twice puts it in the
            // list twice and takes up two cells.
            _addedInventoryObjects.Add(inventoryObject);

            if (AddedObject != null)
                AddedObject(inventoryObject);
        }

        /// <summary>
        /// Удаление объекта из инвентаря
        /// </summary>
        /// <param name="inventoryObject">удаляемый объект</param>
        public void RemoveObject(InventoryObject inventoryObject)
        {
            if (_inventoryObjects.IndexOf(inventoryObject) == -1)
            {
                if (!inventoryObject.Equals(null))
                {
                    Debug.Log(string.Format("InventoryObject {0} not found", inventoryObject.gameObject.name));
                }
                return;
            }
            inventoryObject.IsActive = false;
            inventoryObject.IsVisible = false;
            _addedInventoryObjects.Remove(inventoryObject);
            // Deselecting raises SelectionChanged, so ItemSelectionChanged clears SelectedObject.
            if (inventoryObject == SelectedObject)
                SelectedObject.IsSelected = false;
            if (RemovedObject != null)
                RemovedObject(inventoryObject);
        }

        [SerializeField]
        private GameObject fullInventoryMentor;

        public void ShowFullMentor()
        {
            if (fullInventoryMentor != null)
            {
                fullInventoryMentor.SetActive(true);
            }
        }

        private bool needSorting;
        /// <summary>
        /// Определяет, нужна ли сортировка
        /// </summary>
        public bool NeedSorting
        {
            get
            {
                return needSorting;
            }
            set
            {
                needSorting = value;
            }
        }

        private GameObject selectedGameplayObjectForInventory = null;
        /// <summary>
        /// Сбросить выбранный совмещаемый объект
        /// </summary>
        public void ResetSelectedObject()
        {
            if (SelectedObject != null)
            {
                SelectedObject.IsSelected = false;
                // Set to null explicitly because the deselect handler is not subscribed for items
                // missed by Reinit.
                SelectedObject = null;
            }
        }
        /// <summary>
        /// Взять выбранный объект для добавления в инвентарь в игровом пространстве
        /// </summary>
        public GameObject GetSelectedObjectWithAddToInventoryAction()
        {
            return selectedGameplayObjectForInventory;
        }

        #region Private methods (реализация методов делегатов, подписанных на события объектов инвентаря,а так же вызванных событий)

        /// <summary>
        ///  Удаление выбранного предмета из инвентаря
        /// </summary>
        /// <param name="item">Удаляемый объект</param>
        private void ItemRemoving(InteractiveObject item)
        {
            // Called before Destroy, so the object is first taken out of added items and then
            // dropped from all items, and cannot be found again.
            RemoveObject(item as InventoryObject);
            _inventoryObjects.Remove(item as InventoryObject);
        }

        /// <summary>
        /// Изменение состояния выделения
        /// </summary> 
        /// <param name="sender">Отправитель</param>
        /// <param name="isSelected">Если <c>true</c> - объект выбран. В противном случае - нет</param>
        private void ItemSelectionChanged(InventoryObject sender, bool isSelected)
        {
            if (isSelected)
            {
                // Deselecting the previous item makes this handler run again with false; that call
                // sees the old SelectedObject and clears it before it is replaced.
                if (SelectedObject != null)
                {
                    SelectedObject.IsSelected = false;
                }
                SelectedObject = sender;
                return;
            }
            // A deselect from any item other than the current one leaves SelectedObject unchanged.
            if (sender == SelectedObject)
            {
                SelectedObject = null;
            }
        }

        #endregion

        #region init and destroy

        /// <summary>
        /// Обработка деинициализации класса при его удалении из памяти
        /// </summary>
        private void OnDestroy()
        {
            if (_inventoryObjects != null)
            {
                foreach (InventoryObject item in _inventoryObjects)
                {
                    item.SelectionChanged -= ItemSelectionChanged;
                    item.Removing -= ItemRemoving;
                }
            }
        }
        #endregion

        #region create methods and init

        #region Create singleton
        /// <summary>
        /// Взять ссылку (создать) существующий объект инвентаря
        /// </summary>
        public static Inventory Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = InitSingleton(typeof (Inventory)) as Inventory;
                    if (m_Instance == null)
                    {
                        Debug.LogError("Problem during the creation of " + typeof (Inventory).ToString());
                    }
                    else
                    {
                        // Init is called only when the instance is first created.
                        m_Instance.Init();
                    }
                }
                return m_Instance;
            }
        }

        #endregion

        #endregion
    }
}
