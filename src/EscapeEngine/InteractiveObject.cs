/*
 * Base MonoBehaviour for clickable scene and inventory items. It keeps an activity flag and a
 * visibility flag tied to the NGUI widget, and raises IsActiveChanged and IsVisibleChanged only
 * when a value really changes. It also holds a serialized list of GameplayOperation entries. Each
 * derived class's OnClick picks which ProcessOperations overload runs. Every overload invokes
 * matching actions in list order through the virtual InvokeGameplayAction, stops at the first
 * action that returns false, and then drops the run-once operations that came before that stop.
 * GetOperationsIDs and RemoveFinishedOperations let saved state record and restore which
 * operations remain, and Remove raises Removing before destroying the object.
 */
using System;
using System.Collections.Generic;
using Utilities.GOID;

namespace EscapeEngine
{
    using UnityEngine;

    /// <summary>
    /// Общий класс для объектов-предметов, вещей и иже с ними
    /// </summary>
    [RequireComponent(typeof(UIWidget))]
    public abstract class InteractiveObject : MonoBehaviour
    {
        #region состояние активации/деактивации  и связанный с этим интерфейс

        /// <summary>
        /// Определяет, был ли объект активизирован
        /// </summary>
        private bool _isActive = true;

        /// <summary>
        /// Событие изменения состояния активации
        /// </summary>
        public event Action<InteractiveObject, bool> IsActiveChanged;

        /// <summary>
        /// Событие изменения состояния видимости
        /// </summary>
        public event Action<InteractiveObject, bool> IsVisibleChanged;

        #endregion

        #region состояние удаления  и связанный с этим интерфейс

        ///<summary>
        /// Событие изменения состояния удаления ( Предотвращение вызова ненужных методов)
        ///</summary>
        public event Action<InteractiveObject> Removing;

        #endregion

        #region состояние активации/неактивности/видимости/невидимости  и связанный с этим интерфейс

        ///<summary>
        /// Состояние активности
        ///</summary>
        public virtual bool IsActive
        {
            get { return _isActive; }
            set
            {
                // The comparison keeps repeated assignments of the same value from raising
                // IsActiveChanged. GameplayObject overrides this property to drive its collider
                // instead of this field.
                if (_isActive != value)
                {
                    _isActive = value;
                    OnActiveChanged(value);
                }
            }
        }

        ///<summary>
        ///  Состояниее видимости объекта
        ///</summary>
        public bool IsVisible
        {
            // Visibility is not stored separately: it is the enabled flag of the UIWidget that
            // RequireComponent guarantees on the object.
            get { return WidgetComponent.enabled; }
            set
            {
                //Если состояния не совпадают
                if (WidgetComponent.enabled != value)
                {
                    WidgetComponent.enabled = value;
                    OnVisibleChanged(value);
                }
            }
        }

        /// <summary>
        /// Метод обработки события изменения состояния активации, вызывающего, в том числе, события IsActiveChanged
        /// </summary>
        /// <param name="isActive">Если установить в <c>true</c>, то деталь активна.</param>
        protected void OnActiveChanged(bool isActive)
        {
            if (IsActiveChanged != null)
                IsActiveChanged(this, isActive);
        }

        /// <summary>
        /// Метод обработки события изменения состояния видимости, вызывающего, в том числе, события IsVisibleChanged
        /// </summary>
        /// <param name="isVisible">Если установить <c>true</c>, то деталь видима.</param>
        protected void OnVisibleChanged(bool isVisible)
        {
            if (IsVisibleChanged != null)
                IsVisibleChanged(this, isVisible);
        }

        #endregion


        #region состояние операций  и связанный с этим интерфейс

        ///<summary>
        /// Ссылка на массив с операциями InteractiveObject
        ///</summary>
        [SerializeField] private List<GameplayOperation> operationsList = new List<GameplayOperation>();

        /// <summary>
        /// Список операций InteractiveObject
        /// </summary>
        public GameplayOperation[] OperationsList
        {
            // Returns a copy, so callers can't add or remove operations through it. Operations
            // leave the list only through ProcessOperations and RemoveFinishedOperations.
            get { return operationsList.ToArray(); }
        }
        #endregion

        /// <summary>
        /// Left null here; derived classes may fill it lazily, as GameplayObject does when it looks
        /// up or adds a collider.
        /// </summary>
        protected UnityEngine.Collider _colliderComponent;

        ///<summary>
        /// Возвращает ссылку на компонент отвечающих за нажатия на объект (NGUI-компонент)
        ///</summary>
        public virtual UnityEngine.Collider ColliderComponent
        {
            get { return _colliderComponent; }
        }

        private UIWidget _widgetComponent;
        ///<summary>
        ///  Возвращает ссылку на компонент, отвечающий за отображение объекта (NGUI-компонент)
        ///</summary> 
        public UIWidget WidgetComponent
        {
            get 
            {
                
                // Fetched on first use and cached, so IsVisible works without any prior
                // initialization step.
                if (_widgetComponent == null)
                {
                    _widgetComponent = gameObject.GetComponent<UIWidget>();
                }
                return _widgetComponent; 
            }
        }

        /// <summary>
        /// Метод обработки действия клика. Переопределен в наследниках
        /// </summary>
        public virtual void OnClick()
        {
        }

        ///<summary>
        /// Обработка операций простых кликов по объекту
        ///</summary> 
        protected void ProcessOperations(GameplayEvent gameplayEvent)
        {
            // nextGap marks where invocation stopped. It stays at Count when every matching action
            // succeeds, so the cleanup pass then covers the whole list.
            int nextGap = operationsList.Count;
            for (int i = 0; i < operationsList.Count; i++)
            {
                GameplayOperation operation = operationsList[i];
                
                // AnyClick operations also answer a SimpleClick, but not FirstClick or
                // NotFirstClick, which the derived OnClick methods raise as a second pass.
                if (operation.GameEvent == gameplayEvent ||
                    (gameplayEvent == GameplayEvent.SimpleClick && operation.GameEvent == GameplayEvent.AnyClick))
                    if (!InvokeGameplayAction(operation.GameAction))
                    {
                        // A false result halts the chain: the failing operation and every
                        // operation after it are neither run now nor removed, so they can fire on
                        // a later click.
                        nextGap = i;
                        break;
                    }
            }
            // Walking backwards lets RemoveAt run without shifting the indexes still to visit. For
            // example, with three matching run-once operations where the second returns false,
            // nextGap is 1, so only the first is removed and the other two stay.
            for (int i = nextGap - 1; i >= 0; i--)
            {
                GameplayOperation operation = operationsList[i];
                if (operation.GameEvent == gameplayEvent ||
                    (gameplayEvent == GameplayEvent.SimpleClick && operation.GameEvent == GameplayEvent.AnyClick))
                    if (operation.IsOnlyOnce)
                    {
                        operationsList.RemoveAt(i);
                    }
            }
        }

        ///<summary>
        /// Обработка операции комбинации кликов по объекту с инвентарными объектами
        ///</summary>
        protected bool ProcessOperations(InventoryObject selectedInventoryObject)
        {
            int nextGap = operationsList.Count;
            bool successFlag = false;
            for (int i = 0; i < operationsList.Count; i++)
            {
                GameplayOperation operation = operationsList[i];
                if (operation.GameEvent == GameplayEvent.ClickWithInventoryObject &&
                    operation.HoldingInventoryObject == selectedInventoryObject)
                {
                    // Success means a matching item operation was found, even if its action
                    // returned false. AnyClick operations run here but never count as success.
                    successFlag = true;
                    if (!InvokeGameplayAction(operation.GameAction))
                    {
                        nextGap = i;
                        break;
                    }
                }
                else if (operation.GameEvent == GameplayEvent.AnyClick)
                    if (!InvokeGameplayAction(operation.GameAction))
                    {
                        nextGap = i;
                        break;
                    }
            }
            for (int i = nextGap - 1; i >= 0; i--)
            {
                GameplayOperation operation = operationsList[i];
                // Same filter as the invocation loop, so only operations considered before the
                // stop can be removed.
                if ((operation.GameEvent == GameplayEvent.ClickWithInventoryObject &&
                     operation.HoldingInventoryObject == selectedInventoryObject)
                    || (operation.GameEvent == GameplayEvent.AnyClick))
                {
                    if (operation.IsOnlyOnce)
                    {
                        operationsList.RemoveAt(i);
                    }
                }
            }
            // Applies only when one inventory item is clicked with another: the held item is
            // deselected, and the clicked item becomes selected when nothing matched the pair.
            if (this is InventoryObject)
            {
                // Equals(null) is true for a destroyed Unity object, which an action above may
                // have caused, so these checks avoid touching destroyed items.
                if (!selectedInventoryObject.Equals(null))
                    selectedInventoryObject.IsSelected = false;
                if ((!this.Equals(null)) && (!successFlag)) 
                    (this as InventoryObject).IsSelected = true;
            }
            return successFlag;
        }

        ///<summary>
        /// Обработка операции комбинации кликов по объекту с игровыми объектами
        ///</summary>  
        protected bool ProcessOperations(GameplayObject selectedGameplayObject)
        {
            int nextGap = operationsList.Count;
            bool successFlag = false;
            for (int i = 0; i < operationsList.Count; i++)
            {
                GameplayOperation operation = operationsList[i];
                // An operation with no HoldingGameplayObject accepts any selected scene object.
                if (operation.GameEvent == GameplayEvent.ClickWithGameplayObject &&
                    ((operation.HoldingGameplayObject == selectedGameplayObject) || (operation.HoldingGameplayObject == null)))
                {
                    successFlag = true;
                    if (!InvokeGameplayAction(operation.GameAction))
                    {
                        nextGap = i;
                        break;
                    }
                }
                else if (operation.GameEvent == GameplayEvent.AnyClick)
                    if (!InvokeGameplayAction(operation.GameAction))
                    {
                        nextGap = i;
                        break;
                    }
            }
            for (int i = nextGap - 1; i >= 0; i--)
            {
                GameplayOperation operation = operationsList[i];
                if ((operation.GameEvent == GameplayEvent.ClickWithGameplayObject &&
                     (operation.HoldingGameplayObject == selectedGameplayObject ||
                      operation.HoldingGameplayObject == null)) || (operation.GameEvent == GameplayEvent.AnyClick))
                {
                    if (operation.IsOnlyOnce)
                    {
                        operationsList.RemoveAt(i);
                    }
                }
            }
            // The held scene object is deselected. This object takes the selection only when
            // nothing matched and it is not the held object itself, so clicking the held object
            // again just clears the selection.
            if (this is GameplayObject)
            {
                if (!selectedGameplayObject.Equals(null))
                    selectedGameplayObject.IsSelected = false;
                if ((!this.Equals(null)) && (!successFlag) && (selectedGameplayObject != this)) (this as GameplayObject).IsSelected = true;
            }
            return successFlag;
        }

        /// <summary>
        /// Вызов игрового действия
        /// </summary>
        protected virtual bool InvokeGameplayAction(GameplayAction gameAction)
        {
            // Derived classes override this to pass context data for certain action types through
            // the second overload.
            return gameAction.Invoke();
        }

        /// <summary>
        /// Вызов игрового действия с передачей ему данных
        /// </summary>
        /// <param name="gameAction">игровое действие</param>
        /// <param name="data">данные для передачи действию</param>
        protected virtual bool InvokeGameplayAction(GameplayAction gameAction, object[] data)
        {
            return gameAction.Invoke(data);
        }

        #region Интерфейс состояний

        /// <summary>
        /// Возвращает список идентификаторов действий всех операций
        /// </summary>
        public List<int> GetOperationsIDs()
        {
            // One ID per remaining operation, in list order, so run-once operations that were
            // already removed are missing from the saved list.
            var operationIds = new List<int>();
            for (int i = 0; i < operationsList.Count; i++)
            {
                operationIds.Add(operationsList[i].GameAction.ID.ID);
            }
            return operationIds;
        }

        /// <summary>
        /// Удаление операций InteractiveObject'a, для сброса состояния
        /// </summary>
        protected void RemoveFinishedOperations(List<int> IDs)
        {
            var removeOperations = new List<GameplayOperation>();
            for (int i = 0; i < operationsList.Count; i++)
            {
                // Any operation whose action ID is absent from the given list is dropped. An empty
                // list removes every operation, and IDs that match no operation are ignored.
                if (!IDs.Contains(operationsList[i].GameAction.ID.ID))
                {
                    removeOperations.Add(operationsList[i]);
                }
            }
            // Removal happens after the scan, so the indexed loop above never sees the list
            // shrink.
            while (removeOperations.Count > 0)
            {
                operationsList.Remove(removeOperations[0]);
                removeOperations.RemoveAt(0);
            }
        }

        /// <summary>
        /// Удаление объекта из памяти
        /// </summary>
        public void Remove()
        {
            // Skips objects whose GameObject is already destroyed.
            if (!gameObject.Equals(null))
            {
                // Subscribers such as Inventory hear about the removal while the object is still
                // intact; Unity's Destroy takes effect at the end of the frame.
                OnRemoving();
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Включает объект
        /// </summary>
        public void ActivateObject()
        {
            IsActive = true;
        }

        /// <summary>
        /// Выключает объект
        /// </summary>
        public void DeactivateObject()
        {
            IsActive = false;
        }

        /// <summary>
        /// Показывает объект
        /// </summary>
        public void ShowObject()
        {
            IsVisible = true;
        }

        /// <summary>
        /// Скрывает объект
        /// </summary>
        public void HideObject()
        {
            IsVisible = false;
        }

        private void OnRemoving()
        {
            if (Removing != null)
                Removing(this);
        }

        #endregion

        [SerializeField, HideInInspector]
        private Utilities.GOID.GOID _goid;

        public GOID ID {
            get
            {
                // A GOID is built from the GameObject when none is serialized or its Name is
                // empty, and it is kept in the serialized field for later reads.
                if ((_goid == null)||(string.IsNullOrEmpty(_goid.Name)))
                {
                    _goid = new Utilities.GOID.GOID(gameObject);
                }
                return _goid;
            }
            }
    }
}
