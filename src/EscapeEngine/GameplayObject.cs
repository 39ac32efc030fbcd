using System;
using EscapeEngine.EventArgs;
using UnityEngine;
using EscapeEngine.Math;
using EscapeEngine.Minigame;
using Object = UnityEngine.Object;

namespace EscapeEngine
{
	/// <summary>
	///  Класс, описывающий игровой объект (Деталь игровой механики ) 
	/// </summary>
	[ExecuteInEditMode]
	public class GameplayObject : InteractiveObject, IResettable, ISerializableObject
	{
		#region Новые публичные события и делегаты
	    /// <summary>
	    /// Raised before any combination is processed, so subscribers see the click even when an
	    /// operation below destroys or changes the object.
	    /// </summary>
	    public delegate void OnGameplayObjectClick(GameplayObject go);
        ///<summary>
        /// Событие клика по игровому объекту (сценовому, тот, что не в инвентаре)
        ///</summary>
	    public event OnGameplayObjectClick OnGameplayObjectClickEvent;

	    #endregion

        #region Новые публичные свойства 

        ///<summary>
        /// Ссылка на переменную-реализацию (хранение начального состояния объекта)
        ///</summary>
        private GameplayObjectSavedState _savedState;

        ///<summary>
        /// Ссылка на локацию, к которой относится объект [устанавливается автоматически]
        ///</summary>
        private Location _myLocation;

		/// <summary>
		/// Локация, к которой относится объект
		/// </summary>
		public Location MyLocation
		{
			get { return _myLocation; }
		}
	    private bool _isSelected = false;
        ///<summary>
        /// Состояние для эффекта выделения.
        ///</summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Changes are ignored unless a child OnSelectEffect was found in Awake, and
                // repeated values raise no event.
                if (_isSelectable && _isSelected != value)
                {
                    _isSelected = value;
                    OnSelectedChanged(value);
                }
            }
        }

        [SerializeField, HideInInspector]
	    private bool _isSelectable = false;

        ///<summary>
        ///  Ссылка на коллайдер
        ///</summary> 
        public override Collider ColliderComponent
        {
            get 
            {
                // Unity's overloaded null check also catches a cached collider that has since been
                // destroyed.
                if (_colliderComponent == null)
                {
                    _colliderComponent = gameObject.GetComponent<Collider>();
                    if (_colliderComponent == null)
                    {
                        // With no collider, NGUI adds one sized to the widget, so reading this
                        // property can change the scene object.
                        NGUITools.AddWidgetCollider(gameObject);
                        _colliderComponent = gameObject.GetComponent<Collider>();
                    }
                    
                }
                return _colliderComponent; 
            }
        }

        /// <summary>
		/// Состояние, отвечающее за активацию/деактивацию компонента Collider (во время проигрывания анимации)
		/// </summary>
        public override bool IsActive
        {
            get
            {
                // Unlike the ColliderComponent getter, this never adds a collider: an object
                // without one reads as inactive.
                if (_colliderComponent == null)
                {
                    _colliderComponent = gameObject.GetComponent<Collider>();
                    return _colliderComponent != null && ColliderComponent.enabled;
                }
                    
                return ColliderComponent.enabled;
            }
            set
            {
                if (_colliderComponent == null)
                {
                    // Activating goes through ColliderComponent, which adds a collider if there is
                    // none; deactivating with no collider does nothing and raises no event.
                    if (value)
                        _colliderComponent = ColliderComponent;
                    else
                    {
                        _colliderComponent = gameObject.GetComponent<Collider>();
                        if (_colliderComponent == null)
                            return;
                    }
                        
                }

                if (ColliderComponent.enabled == value)
                    return;
           
                ColliderComponent.enabled = value;

                // Drag, rotate and look-at components are switched with the collider so an
                // inactive object can neither be clicked nor manipulated.
                if (HasDragComponent)
                    gameObject.GetComponent<DragComponent>().enabled = value;
                if (HasRotateComponent)
                    gameObject.GetComponent<RotateComponent>().enabled = value;
                if (HasLookAtComponent)
                    gameObject.GetComponent<LookAtComponent>().enabled = value;

                // This replaces the base _isActive flag; here the collider's enabled state is the
                // only record of activity.
                OnActiveChanged(value);
            }
        }


        ///<summary>
        ///  Флаг, определяющий, будут ли вызываться методы и будут ли генерироваться события,
        ///  связанные с перемещением объекта в связи с проигрыванием анимации/смены её фреймов.
        ///  (Если True, то будет вызываться метод/ы вычисляющий/е положение и при смене каждого фрейма)
        ///</summary>
         [SerializeField, HideInInspector]
        public bool AnimationNotifyEveryFrame;
        
        ///<summary>
        ///  Флаг, определяющий, будут ли вызываться методы и будут ли генерироваться события,
        ///  связанные с перемещением объекта в связи с проигрыванием анимации.
        ///  (Если True, то будет однократно вызываться метод/ы вычисляющий/е положение при появлении первого фрейма)
        ///</summary>
        [SerializeField, HideInInspector]
        public bool AnimationNotifyOnBeginFrame;
        
        ///<summary>
        ///  Флаг, определяющий, будут ли вызываться методы и будут ли генерироваться события,
        ///  связанные с перемещением объекта в связи с проигрыванием анимаци/и.
        ///  (Если True, то будет однократно вызываться метод/ы вычисляющий/е положение при появлении последнего фрейма)
        ///</summary>
        [SerializeField, HideInInspector]
        public bool AnimationNotifyOnEndFrame;

        ///<summary>
        ///  Координата положения в предыдущем кадре
        ///</summary>
        private Vector2i _oldPosition;

        ///<summary>
        ///  Координаты поворота в предыдущем кадре
        ///</summary>
        private int _oldRotation;

        ///<summary>
        ///  Флаг, определяющий наличие запущенной анимации
        ///</summary>
        private bool _animationIsPlaying;

        ///<summary>
        ///  Текущий угол поворота
        ///</summary>
        private int _rotation;

        ///<summary>
        ///  Ссылка на трансформ объекта
        ///</summary>
        private Transform _transform;
        

        ///<summary>
        /// Проигрывается ли в данный момент анимация
        ///</summary>
        public bool AnimationIsPlaying
        {
            get { return _animationIsPlaying; }
        }

        ///<summary>
        /// Прилагается ли к объекту дополнительный компонент перетаскивания
        ///</summary>
        public bool HasDragComponent
        {
            get
            {
                return gameObject.GetComponent<DragComponent>() != null;
            }
            // The setter is empty on purpose: the value always comes from whether the component is
            // present.
            set { }
        }

        ///<summary>
        /// Прилагается ли к объекту дополнительный компонент перетаскивания нод
        ///</summary>
        public bool HasNodeDragComponent
        {
            get
            {
                return gameObject.GetComponent<NodeDragComponent>() != null;
            }
            set { }
        }

        ///<summary>
        /// Прилагается ли к объекту дополнительный компонент вращения
        ///</summary>
        public bool HasRotateComponent
        {
            get
            {
                return gameObject.GetComponent<RotateComponent>() != null;
            }
            set { }
        }

        ///<summary>
        /// прилагается ли к объекту дополнительный компонент поворота у экрану игрока
        ///</summary>
        public bool HasLookAtComponent
        {
            get
            {
                return gameObject.GetComponent<LookAtComponent>() != null;
            }
            set { }
        }

        ///<summary>
        ///  Имеется ли у находящегося в сцене объекта компонент анимации
        ///</summary>
        public bool HasAnimationComponent
        {
            get
            {
                // Reading this property also refreshes the cached _animation reference that Update
                // uses.
                _animation = gameObject.GetComponent<Animation>();
                return _animation != null;
            }
            set
            {
                _hasAnimationComponent = value;
                // Animation is added with playAutomatically off so that it only plays when an
                // action starts it.
                if (value && (!HasAnimationComponent))
                {
                    _animation = gameObject.AddComponent<Animation>();
                    GetComponent<Animation>().playAutomatically = false;
                    return;
                }
                if (!(value) && (HasAnimationComponent))
                {
                    // Destroy is deferred to the end of the frame, so HasAnimationComponent still
                    // reads true until then.
                    Destroy(gameObject.GetComponent<Animation>());
                }
            }
        }

        ///<summary>
        /// Если значение корректировки координат сцены равно false, координаты объекта не будут корректироваться движком
        ///</summary>
        public bool CorrectGameplayObjectPositionAndRotation
        {
            get { return _correctGameplayObjectPositionAndRotation; }
            set { _correctGameplayObjectPositionAndRotation = value; }
        }

        [SerializeField, HideInInspector]
        private bool _correctGameplayObjectPositionAndRotation = true;

        /// <summary>
        /// Сообщение о том, что анимация закончена
        /// </summary>
        /// <param name="animEvent">передаваемые параметры</param>
        public void AnimationEnded(AnimationEvent animEvent)
        {
            Debug.Log(animEvent);
        }

        #endregion

        /// <summary>
        /// Флаг, определяющий, была ли нажата кнопка мыши когда-либо
        /// </summary>
        private bool _isClicked;

        /// <summary>
        /// Метод обработки клика по кнопки мыши
        /// </summary>
        public override void OnClick()
        {
            if (OnGameplayObjectClickEvent != null)
                OnGameplayObjectClickEvent(this);
            bool isSomethingApplied = false;
            // The held inventory item is tried alone; the location's selected object only when no
            // item is held.
            InventoryObject selectedInventoryObject = Inventory.Instance.SelectedObject;
            if (selectedInventoryObject != null)
                isSomethingApplied = ProcessOperations(selectedInventoryObject);
            // _myLocation is set in Awake from a parent Location, so an object outside any
            // Location fails here.
            GameplayObject selectedGameplayObject = _myLocation.SelectedObject;
            if (selectedInventoryObject == null && selectedGameplayObject != null)
                isSomethingApplied = ProcessOperations(selectedGameplayObject);
            if (selectedInventoryObject == null && selectedGameplayObject == null)
            {
                // SimpleClick runs first, then FirstClick or NotFirstClick, so each click
                // processes two event kinds.
                var gameEvent = GameplayEvent.SimpleClick;
                ProcessOperations(gameEvent);
                if (_isClicked)
                    gameEvent = GameplayEvent.NotFirstClick;
                else
                {
                    // _isClicked is set before the FirstClick operations run and is saved, so
                    // FirstClick fires once per saved game.
                    _isClicked = true;
                    gameEvent = GameplayEvent.FirstClick;
                }
                ProcessOperations(gameEvent);
            }

            // Equals(null) catches the case where an operation above destroyed this object;
            // touching IsSelected on it would throw. With a location selection, ProcessOperations
            // has already moved or cleared it, or it stays while an item is held.
            if ((!this.Equals(null))&&(!isSomethingApplied) && (selectedGameplayObject == null))
            {
                IsSelected = !IsSelected;
            }
        }

        ///<summary>
        /// Обменивает отображаемое положение между двумя объектами
        ///</summary>
        public void ExchangePosition(GameplayObject gameplayObject)
        {
            if (transform.position != gameplayObject.transform.position)
            {
                // The local position is kept before the move so the event reports old and new
                // values in the same local space.
                Vector3 oldGlobalPosition = transform.position;
                var oldLocalPosition = transform.localPosition;
                transform.position = gameplayObject.transform.position;
                // Going through GlobalPosition makes the other object raise its own
                // PositionChanged.
                gameplayObject.GlobalPosition = oldGlobalPosition;
                OnPositionChanged(transform.localPosition, oldLocalPosition);
            }
        }

        ///<summary>
        ///  Координаты положения гейплейного объекта внутри локации/инвентаря в пиксельных величинах
        ///</summary>
        public Vector2i Position
        {
            get { return transform.localPosition; }
            set
            {
                // The comparison runs through Vector2i conversion, so changes in z or below a
                // whole pixel are not seen as changes.
                if (transform.localPosition != value)
                {
                    var oldLocalPosition = transform.localPosition;
                    // Only x and y are replaced; z is kept so the draw depth stays the same.
                    transform.localPosition = new Vector3(value.x, value.y, transform.localPosition.z);
                    OnPositionChanged(value, oldLocalPosition);
                }
            }
        }

        ///<summary>
        /// Глобальные координаты
        ///</summary>
        public Vector3 GlobalPosition
        {
            get { return transform.position; }
            set
            {
                if (transform.position == value) return;
                
                // The old value is read through Position, so it is truncated to whole pixels
                // before the move.
                var oldLocalPosition = Position;
                transform.position = value;
                OnPositionChanged(transform.localPosition, oldLocalPosition);
            }
        }

        /// <summary>
		/// Координаты угла поворота
		/// </summary>
        public int Rotation
        {
            get
            {
                _rotation = (int) transform.localRotation.eulerAngles.z;
                // Maps Unity's 0..360 angle to -179..180; for example 270 becomes -90.
                _rotation = (_rotation > 180) ? _rotation - 360 : _rotation;
                return _rotation;
            }
            set
            {
                // _rotation is only refreshed by the getter or by this setter, so a rotation made
                // by an animation may not be seen until Rotation is read.
                if (_rotation == value)
                    return;
                int oldRotation = _rotation;
                var euler = transform.localRotation.eulerAngles;
                euler.z = value;
                transform.localRotation = Quaternion.Euler(euler);
                // The stored value is read back from the quaternion rather than taken from value,
                // so 270 and -90 end up the same.
                _rotation = (int) transform.localRotation.eulerAngles.z;
                _rotation = (_rotation > 180) ? _rotation - 360 : _rotation;
                OnRotationChanged(_rotation, oldRotation);
            }
        }

        #region Новые события

        /// <summary>
        /// Событие изменения статуса выделения гейплейного объекта 
        /// </summary>
        public event Action<GameplayObject, bool> SelectionChanged;

        /// <summary>
        /// Событие изменения положения gameplay-объекта
        /// </summary>
        public event Action<GameplayObject, PositionChangedArgs> PositionChanged;

        /// <summary>
        /// Событие смены угла поворота
        /// </summary>
        public event Action<GameplayObject, RotationChangedArgs> RotationChanged;

        #endregion 

        /// <summary>
		/// Инициализация ссылок и начального состояния объекта
		/// </summary>
        private void Awake()
        {
            // The transform is cached before CorrectGameplayObjectPositionAndRotationProperties,
            // which uses it.
            _transform = transform;
            _colliderComponent = gameObject.GetComponent<Collider>();
            // Runs before the old position, rotation and saved state are taken, so all of them
            // hold the corrected whole-pixel values.
            CorrectGameplayObjectPositionAndRotationProperties();
            _oldPosition = Position;
            _oldRotation = Rotation;
            _myLocation = GetComponentInParent<Location>();
            // The saved state is taken once here, so Reset returns the object to its state at
            // Awake, not the one at the last save.
            _savedState = new GameplayObjectSavedState(this);
            _hasAnimationComponent = HasAnimationComponent;
            _effect = transform.GetComponentInChildren<OnSelectEffect>();
            if (_effect != null)
                _isSelectable = true;
            // Init and the first selection event run only in play mode, because the class also
            // runs in the editor.
            if (_isSelectable && Application.isPlaying)
            {
                _effect.Init(this);
                _isSelected = false;
                OnSelectedChanged(false);
            }
        }

        private void OnEnable()
        {
            var animation = gameObject.GetComponent<Animation>();
            if (animation == null)
                return;
            // Enabling every state again when the object is enabled, so animations that were
            // stopped while it was disabled can resume.
            foreach (AnimationState state in animation)
            {
                state.enabled = true;
            }
        }
        /// <summary>
        /// Инициализация игрового действия гейплейного объекта. Если действие совпадет с имеющимися гейплейными объектами действия, то сработает переопределенный метод. 
        /// Иначе сработает общий метод
        /// </summary>
        /// <param name="gameAction">действие гейплейного объекта</param>
        protected override bool InvokeGameplayAction(GameplayAction gameAction)
        {
            Type gameActionType = gameAction.GetType();
            if (gameActionType == typeof(ExchangePosition))
                return InvokeGameplayAction(gameAction, new object[] {this, _myLocation.SelectedObject});
            if (gameActionType == typeof(AddObjectToInventory))
            {
                // Taking an item from the scene turns off inventory sorting for both action types.
                Inventory.Instance.NeedSorting = false;
                return InvokeGameplayAction(gameAction, new object[] {gameObject});
            }

            if (gameActionType == typeof(RemoveObjectAndAddObjectToInventory))
            {
                Inventory.Instance.NeedSorting = false;
                return InvokeGameplayAction(gameAction, new object[] {gameObject});
            }

            return base.InvokeGameplayAction(gameAction);
        }

        ///<summary>
        /// Хранение ссылки на анимационный компонент объекта
        ///</summary>
        private Animation _animation;

        ///<summary>
        /// Наличие ссылки на анимационный компонент объекта
        ///</summary>
        private bool _hasAnimationComponent;
        private OnSelectEffect _effect;

        ///<summary>
        /// Корректировка положения и угла поворота объекта
        ///</summary>
        private void CorrectGameplayObjectPositionAndRotationProperties()
        {
            Vector3 localPosition = _transform.localPosition;
            // Setting Position and Rotation rounds them down to whole pixels and degrees and
            // raises change events.
            Position = new Vector2i((int) localPosition.x, (int) localPosition.y);
            Vector3 localRotation = _transform.localRotation.eulerAngles;
            Rotation = (int) localRotation.z;
            // When correction is on, the rounded values are kept; when off, the exact transform is
            // put back, though the change events have already been raised.
            if (_correctGameplayObjectPositionAndRotation) 
                return;
            _transform.localPosition = localPosition;
            _transform.localRotation = Quaternion.Euler(localRotation);
        }

        /// <summary>
        /// Обработка каждого кадра анимации
        /// </summary>
        private void Update()
        {
            // _hasAnimationComponent is read once in Awake, so an Animation added later is not
            // followed here.
            if (_hasAnimationComponent)
            {
                //Если проигрывание анимации только начинается
                if ((!_animationIsPlaying) && (_animation.isPlaying))
                {
                    _animationIsPlaying = true;
                    if ((AnimationNotifyOnBeginFrame) || (AnimationNotifyEveryFrame))
                    {
                        // _oldPosition and _oldRotation hold the last frame's values, so every
                        // event reports the change since then.
                        OnPositionChanged(Position, _oldPosition);
                        OnRotationChanged(Rotation, _oldRotation);
                    }
                }
                    //Если проигрывание анимации уже было начато
            else if ((_animationIsPlaying) && (_animation.isPlaying))
                {
                    if (AnimationNotifyEveryFrame)
                    {
                        OnPositionChanged(Position, _oldPosition);
                        OnRotationChanged(Rotation, _oldRotation);
                    }
                }
                    //Если проигрывание анимации уже закончилось
                else if ((_animationIsPlaying) && (!_animation.isPlaying))
                {
                    _animationIsPlaying = false;
                    if ((AnimationNotifyEveryFrame) || (AnimationNotifyOnEndFrame))
                    {
                        OnPositionChanged(Position, _oldPosition);
                        OnRotationChanged(Rotation, _oldRotation);
                    }
                }
                _oldPosition = Position;
                _oldRotation = Rotation;
            }
        }

        private void OnSelectedChanged(bool isSelected)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, isSelected);
        }

        /// <summary>
        /// Вызов, активирующий методы, вызываемые при изменении положения gameplay-объекта
        /// </summary>
        /// <param name="newPosition">Новая позиция в координатах (lhs)</param>
        /// <param name="oldPosition">Старая позиция в координатах (lhs)</param>
        private void OnPositionChanged(Vector2i newPosition, Vector2i oldPosition)
        {
            if (PositionChanged != null)
                PositionChanged(this, new PositionChangedArgs(newPosition, oldPosition));
        }

        /// <summary>
        /// Вызов, активирующий события, вызываемые при изменении угла поворота gameplay-объекта
        /// </summary>
        private void OnRotationChanged(int newRotation, int oldRotation)
        {
            if (RotationChanged != null)
                RotationChanged(this, new RotationChangedArgs(newRotation, oldRotation));
        }

        #region реализация интерфейса IResettable

        /// <summary>
        /// Сброс всех состояний
        /// </summary>
        public void Reset()
        {
            // Load takes the object by ref, so it needs a local variable; this cannot be passed by
            // ref.
            var gameplayObject = this;
            if (_savedState == null)
                _savedState = new GameplayObjectSavedState(this);
            GameplayObjectSavedState.Load(_savedState, ref gameplayObject);
        }

        #endregion

        /// <summary>
        /// Сериализация состояния объекта
        /// </summary>
        public void Save()
        {
            var serializer = new GameplayObjectSerialization();

            serializer.ID = ID.ID;
            serializer.position = Position;
            serializer.rotation = Rotation;
            // File names follow GO<ID>.xml under persistentDataPath, so one ID always maps to one
            // file and a new save replaces the old.
            serializer.isClicked = _isClicked;
            serializer.isActive = IsActive;
            serializer.isVisible = IsVisible;
            serializer.operationsIds = GetOperationsIDs();

            string fileName = System.IO.Path.Combine(Application.persistentDataPath,
                "SavedData/GameplayObjects/GO" + ID.ID + ".xml");
            serializer.WriteFile(fileName);
        }

        /// <summary>
        /// Сохранение в ячейку StartState ISaveableObject
        /// </summary>
        public void SaveSavedState()
        {
            if (_savedState == null)
                _savedState = new GameplayObjectSavedState(this);
            
            Debug.Log("SaveSavedState = " + ID.ID);
            var serializer = new GameplayObjectSerialization();

            serializer.ID = ID.ID;
            serializer.position = _savedState.position;
            serializer.rotation = _savedState.rotation;
            // Only the click flag is current; every other field comes from the state taken at
            // Awake.
            serializer.isClicked = _isClicked;
            serializer.isActive = _savedState.isActive;
            serializer.isVisible = _savedState.isVisible;
            serializer.operationsIds = _savedState.operationsIds;

            string fileName = System.IO.Path.Combine(Application.persistentDataPath,
                "SavedData/GameplayObjects/GO" + ID.ID + ".xml");
            serializer.WriteFile(fileName);
        }

        ///<summary>
        /// Десериализация состояния объекта
        ///</summary>
        public void Restore(IXmlSerialization settings)
        {
            // settings must be a GameplayObjectSerialization, or the cast throws.
            var serialization = (GameplayObjectSerialization) settings;
            Position = serialization.position;
            Rotation = serialization.rotation;
            _isClicked = serialization.isClicked;
            // IsActive is set through the collider-based setter, so restoring active state can add
            // a collider.
            IsActive = serialization.isActive;
            IsVisible = serialization.isVisible;
            // Operations whose action ID is missing from the saved list count as finished and are
            // removed.
            RemoveFinishedOperations(serialization.operationsIds);
        }

    }
}
