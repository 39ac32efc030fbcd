using System.Collections.Generic;
using UnityEngine;

namespace EscapeEngine.Minigame
{
    /// <summary>
    /// Класс управляет сбросом миниигры:
    /// В момент не достижения победы в правиле победы типа <see cref="SequenceStateRule"/>,
    /// происходит сброс всех объектов игровой миниигры сцены драгирруемыех объектов <see cref="IResettable"/> к исходному состоянию.
    /// </summary>
    public class SequenceMinigameAddition : MonoBehaviour
    {
        private WinRule _winRule;
        private IResettable[] _iResettableObjects;

        private void Awake()
        {
            // Requires a Minigame on the same object; without one, the next line throws.
            var minigame = GetComponent<Minigame>();
            _winRule = minigame.WinRule;
            // Resets only the resettable components of gameplay objects, not every resettable
            // child of the puzzle.
            GameplayObject[] gameplayObjects = minigame.GetGameplayObjects();
            List<IResettable> iResettable = new List<IResettable>();
            foreach (var gameplayObject in gameplayObjects)
            {
                iResettable.AddRange(gameplayObject.GetIResettableComponents());
            }

            _iResettableObjects = iResettable.ToArray();

            _winRule.CheckWinCompleted += WinRuleCheckWinCompleted;
        }

        private void WinRuleCheckWinCompleted(WinRule sender, CheckWinArgs e)
        {
            // Сбросим миниигру в исходное состояние если в правиле был выбран негативный вариант.
            if (!e.IsWin)
            {
                // Checking is paused while objects are reset so the state changes from Reset do
                // not re-trigger CheckWin.
                _winRule.EndCheck();
                foreach (var resettableObject in _iResettableObjects)
                {
                    resettableObject.Reset();
                }

                // Restarting the check also sets the sequence counters back to zero.
                _winRule.StartCheck();
            }
        }

        private void OnDestroy()
        {
            _winRule.CheckWinCompleted -= WinRuleCheckWinCompleted;
        }
    }
}
