using System;
using UnityEngine;

namespace EscapeEngine.Minigame.WinRules.StateRule
{
    /// <summary>
    /// Класс StateRule наследует от класса WinRule и переопределяет его методы для реализации правила победы в мини-игре.
    /// </summary>
    [Serializable]
    public class StateRule : WinRule
    {
        /// <summary>
        /// Объявляем блоки состояния.
        /// </summary>
        [SerializeField]
        public StateBlock[] StateBlocks;

        /// <summary>
        /// Метод, который вызывается при получении уведомления об измении параметром правила.
        /// </summary>
        public override void StartCheck()
        {
            foreach (var state in StateBlocks)
            {
                // Subscribing alone does not run a check, so a puzzle already solved at start
                // waits for the next change.
                state.gameplayObject.IsVisibleChanged += GameplayObjectIsVisibleChanged;
                state.gameplayObject.IsActiveChanged += GameplayObjectIsActiveChanged;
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
            Debug.Log("CheckWin: " + sender.ID.Name);
            CheckWin();
        }

        private void GameplayObjectIsActiveChanged(InteractiveObject sender, bool isActive)
        {
            Debug.Log("CheckWin: " + sender.ID.Name);
            CheckWin();
        }

        /// <summary>
        /// Проверка условия выигрыша в мини-игре.<br /> 
        /// Проверяет, соответствуют ли значения блоков состояния, связанных с игровыми объектами, заданным значениям StateBlock().
        /// </summary>
        private void CheckWin()
        {
            foreach (var block in StateBlocks)
            {
                // All blocks must match at once; the first mismatch reports a fail on every
                // change.
                if (block.isActive != block.gameplayObject.IsActive || block.isVisible != block.gameplayObject.IsVisible)
                {
                    OnCheckWinCompleted(false);
                    return;
                }
            }

            OnCheckWinCompleted(true);
            return;
        }
    }

}
