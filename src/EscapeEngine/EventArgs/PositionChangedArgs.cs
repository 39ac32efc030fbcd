using EscapeEngine.Math;

namespace EscapeEngine.EventArgs
{
    /// <summary>
    /// Событие изменения позиции игрового объекта.
    /// </summary>
    public class PositionChangedArgs: System.EventArgs
    {
        /// <summary>
        /// Конструктор PositionChangedArgs
        /// </summary>
        /// <param name="newPosition">Новое значение позиции.</param>
        /// <param name="oldPosition">Старое значение позиции.</param>
        public PositionChangedArgs(Vector2i newPosition, Vector2i oldPosition)
        {
            // Both positions are stored as given; nothing checks that they differ.
            NewPosition = newPosition;
            OldPosition = oldPosition;
        }

        public Vector2i NewPosition { get; private set; }

        public Vector2i OldPosition { get; private set; }
    }
}
