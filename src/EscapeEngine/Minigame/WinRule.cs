using System;
using EscapeEngine.EventArgs;
using UnityEngine;

namespace EscapeEngine.Minigame
{
    /// <summary>
    /// Класс WinRule определяет условия для выполнения мини-игры. Это базовый класс для правил мини-игры.
    /// Каждое правило наследует данный класс и переопределяет его методы для проверки соответствия заданному условию.
    /// </summary>
    [Serializable]
    public class WinRule : ScriptableObject
    {
        /// <summary>
        /// Событие, которое возникает, когда проверка правила выигрыша завершена.
        /// </summary>
        public event Action<WinRule, CheckWinArgs> CheckWinCompleted;

        /// <summary>
        /// Метод, который вызывается при получении уведомления об измении параметром правила.
        /// </summary>
        public virtual void StartCheck()
        {
        }

        /// <summary>
        /// Метод, который вызывается при получении уведомления о окончании работы миниигры.
        /// </summary>
        public virtual void EndCheck()
        {
        }

        /// <summary>
        /// Null is the default; callers must handle it for rules without objects.
        /// </summary>
        public virtual GameplayObject[] GetGameplayObjects() => null;

        /// <summary>
        /// Вызывает событие, когда проверка правила выигрыша завершена.
        /// </summary>
        /// <param name="isWin">Значение, указывающее, был ли достигнут выигрыш.</param>
        protected void OnCheckWinCompleted(bool isWin)
        {
            // Listeners run in the order they subscribed, Minigame and SequenceMinigameAddition
            // included.
            CheckWinCompleted?.Invoke(this, new CheckWinArgs(isWin));
        }
    }

    /// <summary>
    /// Аргументы, передаваемые в событие CheckWinCompleted, которое происходит после завершения проверки на победу в игре.
    /// </summary>
    public class CheckWinArgs : System.EventArgs
    {
        /// <summary>
        /// Результат проверки.
        /// </summary>
        public bool IsWin { get; private set; }

        /// <summary>
        /// Конструктор аргументов проверки на победу.
        /// </summary>
        /// <param name="isWin">Является ли проверка успешной?</param>
        public CheckWinArgs(bool isWin)
        {
            IsWin = isWin;
        }
    }
}
