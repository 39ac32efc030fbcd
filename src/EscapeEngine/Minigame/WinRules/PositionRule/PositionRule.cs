using System;
using EscapeEngine.EventArgs;
using EscapeEngine.Math;
using UnityEngine;

namespace EscapeEngine.Minigame.WinRules.PositionRule
{
    /// <summary>
    /// Блок.
    /// </summary>
    [Serializable]
    public class PositionBlock
    {
        /// <summary>
        /// Игровой объект.
        /// </summary>
        public GameplayObject gameplayObject;

        /// <summary>
        /// Относительное расстояние для признания успеха миниигры.
        /// </summary>
        public float deltaDistance;

        /// <summary>
        /// Массив координат объекта, для успешного завершения.
        /// </summary>
        public Vector2i[] positions;
    }

    /// <summary>
    /// Класс PositionRule наследует от класса WinRule и переопределяет его методы для реализации правила победы в мини-игре.
    /// </summary>
    [Serializable]
    public class PositionRule : WinRule
    {
        /// <summary>
        /// Массив блоков позиций.
        /// </summary>
        [SerializeField]
        public PositionBlock[] PositionBlocks;

        /// <summary>
        /// Метод, который вызывается при получении уведомления об измении параметром правила.
        /// </summary>
        public override void StartCheck()
        {
            foreach (var block in PositionBlocks)
            {
                block.gameplayObject.PositionChanged += CheckWin;
            }
        }

        /// <summary>
        /// Метод, который вызывается при получении уведомления о окончании работы миниигры.
        /// </summary>
        public override void EndCheck()
        {
            foreach (var block in PositionBlocks)
            {
                block.gameplayObject.PositionChanged -= CheckWin;
            }
        }

        public override GameplayObject[] GetGameplayObjects()
        {
            GameplayObject[] gameplayObjects = new GameplayObject[PositionBlocks.Length];
            for (int i = 0; i < gameplayObjects.Length; i++)
            {
                gameplayObjects[i] = PositionBlocks[i].gameplayObject;
            }

            return gameplayObjects;
        }

        private void CheckWin(GameplayObject sender, PositionChangedArgs e)
        {
            Debug.Log("CheckWin: " + sender.ID.Name);
            foreach (var block in PositionBlocks)
            {
                bool isPositon = false;
                foreach (Vector2i position in block.positions)
                {
                    // Zero distance needs an exact cell; otherwise the vector length, e.g. (3,4)
                    // from the target is 5 and passes with delta 5.
                    if (block.deltaDistance == 0 ? 
                        block.gameplayObject.Position == position :
                        (block.gameplayObject.Position - position).Magnitude <= block.deltaDistance)
                    {
                        isPositon = true;
                        break;
                    }
                }

                // Every block must match one of its positions; an empty list always fails.
                if (!isPositon)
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
