using System;
using UnityEngine;

namespace EscapeEngine.Minigame.WinRules.StateRule
{
    /// <summary>
    /// Класс SequenceStateRule наследует от класса WinRule и переопределяет его методы для реализации правила победы в мини-игре.
    /// </summary>
    [Serializable]
    public class SequenceStateRule : WinRule
    {
        /// <summary>
        /// Объявляем блоки состояния.
        /// </summary>
        [SerializeField]
        public StateBlock[] StateBlocks;

        /// <summary>
        /// Игровой объект сцены в последовательность появления которых будет входить FailGameplayObject с учотм skipFirstFailEvent
        /// </summary>
        [SerializeField]
        public GameplayObject[] FailGameplayObject;

        /// <summary>
        /// Пропускает первые (n) подключений работы <see cref="FailGameplayObject"/>.
        /// </summary>
        [SerializeField]
        public int skipFirstFailEvent = 0;

        private int nextCheckIndex = 0;
        private int skippedFailEvents;

        /// <summary>
        /// Метод, который вызывается при получении уведомления об измении параметром правила.
        /// </summary>
        public override void StartCheck()
        {
            nextCheckIndex = 0;
            skippedFailEvents = 0;
            // Every block object must be non-null, or subscription throws.
            foreach (var state in StateBlocks)
            {
                // The same object in two blocks is subscribed twice and checked twice per change.
                state.gameplayObject.IsVisibleChanged += GameplayObjectIsVisibleChanged;
                state.gameplayObject.IsActiveChanged += GameplayObjectIsActiveChanged;
            }

            foreach (var goFail in FailGameplayObject)
            {
                goFail.IsVisibleChanged += FailGameplayObjectIsVisibleChanged;
                goFail.IsActiveChanged += FailGameplayObjectIsActiveChanged;
            }
        }

        /// <summary>
        /// Метод, который вызывается при получении уведомления о окончании работы миниигры.
        /// </summary>
        public override void EndCheck()
        {
            foreach (var state in StateBlocks)
            {
                state.gameplayObject.IsVisibleChanged -= GameplayObjectIsVisibleChanged;
                state.gameplayObject.IsActiveChanged -= GameplayObjectIsActiveChanged;
            }

            foreach (var goFail in FailGameplayObject)
            {
                goFail.IsVisibleChanged -= FailGameplayObjectIsVisibleChanged;
                goFail.IsActiveChanged -= FailGameplayObjectIsActiveChanged;
            }
        }

        public override GameplayObject[] GetGameplayObjects()
        {
            GameplayObject[] gameplayObjects = new GameplayObject[StateBlocks.Length];
            for (int i = 0; i < gameplayObjects.Length; i++)
            {
                gameplayObjects[i] = StateBlocks[i].gameplayObject;
            }

            return gameplayObjects;
        }

        private void GameplayObjectIsVisibleChanged(InteractiveObject sender, bool isVisible)
        {
            CheckWin(sender);
        }

        private void GameplayObjectIsActiveChanged(InteractiveObject sender, bool isActive)
        {
            CheckWin(sender);
        }

        private void FailGameplayObjectIsVisibleChanged(InteractiveObject sender, bool isVisible)
        {
            CheckWin(sender);
        }

        private void FailGameplayObjectIsActiveChanged(InteractiveObject sender, bool isActive)
        {
            CheckWin(sender);
        }

        /// <summary>
        /// Проверка условия выигрыша в мини-игре.<br /> 
        /// Проверяет, соответствуют ли значения блоков состояния, связанных с игровыми объектами, заданным значениям StateBlock().
        /// </summary>
        /// <param name="sender">Объект, который был изменен.</param>
        private void CheckWin(InteractiveObject sender)
        {
            // The index is -1 for fail objects and for objects not in the blocks, so they always
            // count as out of order.
            var index = Array.FindIndex(StateBlocks, stateBlock => stateBlock.gameplayObject == sender);
            // A change out of order is a fail unless it is within the first skipFirstFailEvent
            // skips. With 3 blocks, no step yet and a skip of 1, one stray change is tolerated; a
            // skip that reaches the block count fails at once.
            if (nextCheckIndex != index)
            {
                // имутируем первый переход оюъекат, если объект сдвинулся не правильно.
                if (skipFirstFailEvent > 0 && skippedFailEvents == 0)
                {
                    skippedFailEvents++;
                    if (skippedFailEvents + nextCheckIndex >= StateBlocks.Length)
                    {
                        OnCheckWinCompleted(false);
                        return;
                    }
                }
                else if (skipFirstFailEvent > skippedFailEvents)
                {
                    skippedFailEvents++;
                    if (skippedFailEvents + nextCheckIndex >= StateBlocks.Length)
                    {
                        OnCheckWinCompleted(false);
                        return;
                    }
                }
                else
                {
                    OnCheckWinCompleted(false);
                }

                return;
            }

            var block = StateBlocks[index];
            // An in-order change must reach that block's exact states; a mismatch fails and starts
            // the sequence over.
            if (block.isActive != block.gameplayObject.IsActive || block.isVisible != block.gameplayObject.IsVisible)
            {
                nextCheckIndex = 0;
                OnCheckWinCompleted(false);
                return;
            }

            nextCheckIndex++;
            if (nextCheckIndex == StateBlocks.Length)
            {
                // Win is raised only when the last block matches in order.
                OnCheckWinCompleted(true);
            }
        }
    }

    /// <summary>
    /// Класс представляющий описания состояния.
    /// </summary>
    [Serializable]
    public class StateBlock
    {
        /// <summary>
        /// Игровой объект.
        /// </summary>
        public GameplayObject gameplayObject;

        /// <summary>
        /// Состояние: является ли UI элемент активным.
        /// </summary>
        public bool isActive = true;

        /// <summary>
        /// Состояние: является ли UI элемент видимым.
        /// </summary>
        public bool isVisible = true;
    }

}
