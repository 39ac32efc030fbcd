using System;
using EscapeEngine.Math;

namespace EscapeEngine.EventArgs
{
    /// <summary>
    /// Событие изменения поворота игрового объекта.
    /// </summary>
    public class RotationChangedArgs : System.EventArgs
    {
        /// <summary>
        /// Конструктор RotationChangedArgs
        /// </summary>
        /// <param name="newRotation">Новое значение поворота.</param>
        /// <param name="oldRotation">Старое значение поворота.</param>
        public RotationChangedArgs(int newRotation, int oldRotation)
        {
            // Rotations are whole numbers, so the rules compare them against whole-number target
            // angles.
            NewRotation = newRotation;
            OldRotation = oldRotation;
        }

        public int NewRotation { get; private set; }

        public int OldRotation { get; private set; }
    }
}
