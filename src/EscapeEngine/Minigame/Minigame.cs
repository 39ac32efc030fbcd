using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace EscapeEngine.Minigame
{
    /// <summary>
    /// Класс Minigame представляет собой компонент, который может быть добавлен к объекту в игровой сцене и представляет мини-игры.
    /// Этот компонент содержит список операций, которые должны быть выполнены в определенных событиях игры,
    /// а также правило успешного завершения мини-игры.
    /// </summary>
    [ExecuteInEditMode]
    public class Minigame : Location, ISerializableObject
    {
        [SerializeField]
        private List<MinigameOperation> _minigameOperations = new List<MinigameOperation>();

        /// <summary>
        /// Свойтво сообщает можно ли вновь запустить игру после выполнения.
        /// </summary>
        [SerializeField, HideInInspector]
        public bool canStartAfterWin = false;

        /// <summary>
        /// Свойтво сообщает, отображать ли контент игровой локации и уст. актвность в value <see cref="Location.IsActive"/> в true после выполнения миниигры
        /// </summary>
        [SerializeField, HideInInspector]
        public bool showContentAfterWin = true;

        /// <summary>
        /// Свойтво сообщает, свойтво управления самомостоятельного восстановления состояния актвность
        /// сбрасывается после очищения списка локаций.
        /// </summary>
        [SerializeField, HideInInspector]
        public bool selfRestored = true;

        /// <summary>
        /// Свойство сообщает, начальная ли это выполнение миниигры.
        /// </summary>
        private bool _isFirstStartMinigame = true;

        [SerializeField, HideInInspector]
        public bool workOnlyInCurrentLocation = true;

        /// <summary>
        /// Поле содержит ссылку на правило победы.
        /// </summary>
        [SerializeField]
        private WinRule _winRule;

        /// <summary>
        /// Свойство дает доступ к правилу победы
        /// </summary>
        public WinRule WinRule => _winRule;

        /// <summary>
        /// Свойство, возвращающее массив списка операций мини-игры.
        /// </summary>
        public MinigameOperation[] OperationsList => _minigameOperations.ToArray();

        /// <summary>
        /// Поле, которое содержит менеджер локаций.
        /// </summary>
        private LocationManager _locationManager;

        /// <summary>
        /// Этот метод возвращает все игровые объекты, содержащиеся в данной мини-игре.
        /// </summary>
        /// <returns>Массив ссылок на все объекты типа GameplayObject внутри мини-игры.</returns>
        public GameplayObject[] GetGameplayObjects()
        {
            if (_gameplayObjects == null)
            {
                _gameplayObjects = GetComponentsInChildren<GameplayObject>(true);
            }

            return _gameplayObjects;
        }

        #region Fielded

        /// <summary>
        /// Поле, указывающее, была ли достигнута победа в мини-игре.
        /// </summary>
        private bool _isWin;

        /// <summary>
        /// Поле, которое указывает, был ли запущен новато раз <see cref="StartMinigame"/> и не было ли получено уведомление о конце миниигры <see cref="_isWin"/>.
        /// </summary>
        private bool _isStartedMinigame = false;

        /// <summary>
        /// Список <see cref="IResettable"/> объектов.
        /// </summary>
        private IResettable[] _iResettableObjects;

        /// <summary>
        /// Список <see cref="GameplayObject"/> объектов.
        /// </summary>
        private GameplayObject[] _gameplayObjects;

        #endregion Fielded

        /// <summary>
        /// Метод для инициализации компонента Minigame объекта.
        /// </summary>
        public override void Init()
        {
            _locationManager = LocationManager.Instance;

            base.Init();
        }

        /// <summary>
        /// Метод, вызываемый при создании компонента в Unity.
        /// В данном методе выполняется инициализация объектов и сброс состояния мини-игры.
        /// </summary>
        private void Awake()
        {
            // The rule is subscribed only after the first reset, and resettable children are
            // gathered once here; objects added later are not reset.
            _iResettableObjects = this.GetIResettableComponentsInChildren();

            // A win restored before this first Awake (a popup first opened after the level's
            // restore) survives the reset.
            bool isWin = _isWin;
            // Reset runs before the subscription below, so EndCheck here only unsubscribes
            // handlers that were never attached.
            ResetMinigame();
            _isWin = isWin;

            // The handler stays attached for the component's lifetime and is removed in OnDestroy;
            // a second Awake would attach it twice.
            _winRule.CheckWinCompleted += WinRuleCheckWinCompleted;
        }

        /// <summary>
        /// Свойтво сообщает об успешности завершения миниигры.
        /// </summary>
        public bool IsWin => _isWin;

        /// <summary>
        /// Метод, который вызывается для сброса состояния мини-игры после того, как игрок проигрывает или побеждает.
        /// </summary>
        public void ResetMinigame()
        {
            _isWin = false;

            // EndCheck comes before resetting objects so the state changes caused by Reset do not
            // trigger a win check.
            _winRule.EndCheck();

            foreach (IResettable resettableObject in _iResettableObjects)
            {
                // The second test uses Unity's overloaded equality, which catches destroyed
                // components that are still non-null references.
                if (resettableObject != null && !resettableObject.Equals(null))
                {
                    resettableObject.Reset();
                }
            }

            // A reset while a round runs starts the check again.
            if (_isStartedMinigame)
            {
                _winRule.StartCheck();
            }
        }

        /// <summary>
        /// Запускает миниигру, если она не завершена, или включает ее если canStartAfterWin == true а _isWin == false.
        /// </summary>
        private void StartMinigame()
        {
            // A won puzzle that cannot restart only shows its content and runs no operations or
            // checks.
            if (IsWin && !canStartAfterWin)
            {
                if (showContentAfterWin)
                {
                    IsActive = true;
                }

                return;
            }

            IsActive = true;

            // Guards against a second start while a round is running, so operations and
            // subscriptions are not repeated.
            if (_isStartedMinigame) return;
            if (selfRestored)
            {
                ResetMinigame();
            }
            // Subscribing before the start operations lets the rule see state changes those
            // operations make.
            _winRule.StartCheck();
            if (!_isFirstStartMinigame)
            {
                ProcessOperations(MinigameEvent.RunMiniGameNotFirstTime);
            }
            else
            {
                ProcessOperations(MinigameEvent.RunMiniGameFirstTime);
            }
            // The first-time or repeat operations run before the operations for every start.
            ProcessOperations(MinigameEvent.RunMiniGame);
            _isStartedMinigame = true;
            // This is cleared only after the first full start; an early return above keeps the
            // next start counted as the first.
            _isFirstStartMinigame = false;
        }

        public override void ActivateLocation()
        {
            StartMinigame();
        }

        public override void DeactivateLocation()
        {
            Debug.Log("DeactivateLocation: Minigame");
            // With the flag off, checking keeps running after the player leaves, and the round
            // stays marked as started.
            if (workOnlyInCurrentLocation)
            {
                _winRule.EndCheck();
            }

            // Leave operations run only for an active, started round that has not been won.
            if (IsActive && _isStartedMinigame && !IsWin)
            {
                ProcessOperations(MinigameEvent.LeaveMinigame);
            }

            if (workOnlyInCurrentLocation)
            {
                _isStartedMinigame = false;
            }

            // Popups always hide on leave; other locations hide only when content is not shown
            // after a win.
            if (!showContentAfterWin || IsPopup)
            {
                Debug.Log("Deactivate IsPopup Minigame");
                IsActive = false;
            }
        }

        /// <summary>
        /// Метод, который вызывается, когда правило победы указывает на завершение мини-игры.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Аргументы события.</param>
        private void WinRuleCheckWinCompleted(WinRule sender, CheckWinArgs e)
        {
            // A failed check also lands here and clears any earlier win.
            _isWin = e.IsWin;

            if (_isWin)
            {
                _isStartedMinigame = false;
                // Checking stops on a win so later object changes cannot overwrite the result.
                _winRule.EndCheck();
                ProcessOperations(MinigameEvent.WinMinigame);

                if (!showContentAfterWin && IsPopup)
                {
                    // A popup with hidden content closes itself when the puzzle is won.
                    _locationManager.PopLocation();
                }
            }
        }

        /// <summary>
        /// Обрабатывает список операций для выполнения в указанном событии.
        /// </summary>
        /// <param name="minigameEvent"> Событие, которое необходимо обработать.</param>
        private void ProcessOperations(MinigameEvent minigameEvent)
        {
            for (int i = 0; i < _minigameOperations.Count; ++i)
            {
                var minigameOperation = _minigameOperations[i];
                if (minigameOperation.MinigameEvent == minigameEvent)
                {
                    // The match is on the exact type, so subclasses of these actions take the
                    // generic branch.
                    var minigameActionType = minigameOperation.MinigameAction.GetType();
                    if (minigameActionType == typeof(ExchangePosition))
                    {
                        // ExchangePosition receives the selected object rather than this game
                        // object.
                        InvokeAction(minigameOperation.MinigameAction, null, SelectedObject);
                    }
                    else if (minigameActionType == typeof(AddObjectToInventory))
                    {
                        Inventory.Instance.NeedSorting = false;
                        InvokeAction(minigameOperation.MinigameAction, gameObject);
                    }
                    else if (minigameActionType == typeof(RemoveObjectAndAddObjectToInventory))
                    {
                        Inventory.Instance.NeedSorting = false;
                        InvokeAction(minigameOperation.MinigameAction, gameObject);
                    }
                    else
                    {
                        InvokeAction(minigameOperation.MinigameAction);
                    }
                }
            }

            // Removal goes backwards so RemoveAt does not shift entries that are still to be
            // visited.
            for (int i = _minigameOperations.Count - 1; i >= 0; --i)
            {
                var minigameOperation = _minigameOperations[i];
                if (minigameOperation.MinigameEvent == minigameEvent && minigameOperation.IsOnlyOnce)
                {
                    // One-time operations are dropped after their first run for this event; the
                    // list is changed, so they stay gone for the rest of the session.
                    _minigameOperations.RemoveAt(i);
                }
            }
        }

        public void Save()
        {
            var serialization = new MinigameSerialization();
            serialization.ID = ID.ID;
            serialization.state = _isWin;

            // The file name is "MG" plus the puzzle ID, so two puzzles with the same ID overwrite
            // each other's file.
            var path = Path.Combine(Application.persistentDataPath,
                "SavedData/Minigames/" + "MG" + ID.ID + ".xml");
            serialization.WriteFile(path);
        }

        public void Restore(IXmlSerialization settings)
        {
            // The cast throws if the settings are not a MinigameSerialization.
            var serialization = (MinigameSerialization)settings;
            // Only the win flag is restored; the started and first-run flags keep their current
            // values.
            _isWin = serialization.state;
        }

        protected void OnDestroy()
        {
            // Unsubscribes the rule from its objects so no handlers outlive this component.
            _winRule.EndCheck();
            _winRule.CheckWinCompleted -= WinRuleCheckWinCompleted;
        }
    }
}
