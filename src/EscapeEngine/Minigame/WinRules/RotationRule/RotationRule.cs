/*
 * RotationBlock ties one gameplay object to the angles it may rest at and a tolerance, and
 * RotationRule turns those blocks into a win check. StartCheck hooks CheckWin to every block
 * object's RotationChanged and EndCheck unhooks it, so the two calls must be paired. Any rotation
 * change re-evaluates all blocks, not only the sender, and raises the completion event every time:
 * true when each block matches one of its angles, false otherwise.
 */
using System;
using EscapeEngine.EventArgs;
using UnityEngine;

namespace EscapeEngine.Minigame.WinRules.RotationRule
{
    /// <summary>
    /// Блок вращений.
    /// </summary>
    [Serializable]
    public class RotationBlock
    {
        /// <summary>
        /// Игровой объект.
        /// </summary>
        public GameplayObject gameplayObject;

        /// <summary>
        /// Допустимое отклонение угла поворота объекта от заданного значения; при нуле требуется точное совпадение.
        /// </summary>
        public float delta;

        /// <summary>
        /// Массив значений элемент которого необходимо получить,
        /// для выполнения успешной мини игры.
        /// </summary>
        public int[] angles;
    }

    /// <summary>
    /// Класс RotationRule наследует от класса WinRule и переопределяет его методы для реализации правила победы в мини-игре.
    /// </summary>
    [Serializable]
    public class RotationRule : WinRule
    {
        /// <summary>
        /// Массив значений состояний.
        /// </summary>
        public RotationBlock[] RotationBlocks;

        /// <summary>
        /// Метод, который вызывается при получении уведомления об измении параметром правила.
        /// </summary>
        public override void StartCheck()
        {
            foreach (var block in RotationBlocks)
            {
                // Each call adds one more subscription, so calling StartCheck twice without
                // EndCheck in between makes every rotation change run CheckWin twice.
                block.gameplayObject.RotationChanged += CheckWin;
            }
        }

        /// <summary>
        /// Метод, который вызывается при получении уведомления о окончании работы миниигры.
        /// </summary>
        public override void EndCheck()
        {
            foreach (var block in RotationBlocks)
            {
                block.gameplayObject.RotationChanged -= CheckWin;
            }
        }

        public override GameplayObject[] GetGameplayObjects()
        {
            // The result keeps block order and any repeated objects, one entry per block.
            GameplayObject[] gameplayObjects = new GameplayObject[RotationBlocks.Length];
            for (int i = 0; i < gameplayObjects.Length; i++)
            {
                gameplayObjects[i] = RotationBlocks[i].gameplayObject;
            }

            return gameplayObjects;
        }

        /// <summary>
        /// The sender is only logged; the verdict depends on the current rotation of every block
        /// object.
        /// </summary>
        private void CheckWin(GameplayObject sender, RotationChangedArgs e)
        {
            Debug.Log("CheckWin: " + sender.ID.Name);
            foreach (var block in RotationBlocks)
            {
                bool isAngle = false;
                foreach (int angle in block.angles)
                {
                    var gameplayObject = block.gameplayObject;
                    // For animated objects the rotation is compared only when a notify flag allows
                    // it: every-frame always, end-frame only once the animation has stopped,
                    // otherwise begin-frame; if none applies, no angle matches and the block
                    // fails.
                    if (gameplayObject.HasAnimationComponent)
                    {
                        bool isPlay = gameplayObject.AnimationIsPlaying;

                        if (gameplayObject.AnimationNotifyEveryFrame)
                        {
                            // With delta 0 the rotation must equal the angle exactly; with delta 5
                            // a rotation of 92 matches angle 90 because the difference of 2 is
                            // within 5, while 96 does not.
                            if (block.delta == 0 ? gameplayObject.Rotation == angle : Mathf.Abs(gameplayObject.Rotation - angle) <= block.delta)
                            {
                                isAngle = true;
                                break;
                            }
                        }
                        else if (!isPlay && gameplayObject.AnimationNotifyOnEndFrame)
                        {
                            if (block.delta == 0 ? gameplayObject.Rotation == angle : Mathf.Abs(gameplayObject.Rotation - angle) <= block.delta)
                            {
                                isAngle = true;
                                break;
                            }
                        }
                        else if (gameplayObject.AnimationNotifyOnBeginFrame)
                        {
                            if (block.delta == 0 ? gameplayObject.Rotation == angle : Mathf.Abs(gameplayObject.Rotation - angle) <= block.delta)
                            {
                                isAngle = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (block.delta == 0 ? 
                            block.gameplayObject.Rotation == angle :
                            Mathf.Abs(block.gameplayObject.Rotation - angle) <= block.delta)
                        {
                            isAngle = true;
                            break;
                        }
                    }
                }

                // The first block without a match ends the check with false, so later blocks are
                // not examined; a block with an empty angles array always fails, and an empty
                // RotationBlocks array yields true.
                if (!isAngle)
                {
                    OnCheckWinCompleted(false);
                    return;
                }
                Debug.Log(block.gameplayObject.Rotation);
            }

            OnCheckWinCompleted(true);
            return;
        }
    }

}
