using System.Collections.Generic;
using EscapeEngine.Math;

namespace EscapeEngine
{
    /// <summary>
    /// In-memory snapshot of a gameplay object, the twin of GameplayObjectSerialization without
    /// the click flag: the click history is not part of the state a reset goes back to.
    /// </summary>
    public class GameplayObjectSavedState
    {
        public Vector2i position;
        public int rotation;
        public bool isActive;
        public bool isVisible;
        public List<int> operationsIds;

        public GameplayObjectSavedState(GameplayObject gameplayObject)
        {
            position = gameplayObject.Position;
            rotation = gameplayObject.Rotation;
            isActive = gameplayObject.IsActive;
            isVisible = gameplayObject.IsVisible;
            operationsIds = gameplayObject.GetOperationsIDs();
        }

        /// <summary>
        /// Puts the snapshot back through the object's own properties, so every value that differs
        /// raises its change event. Operations removed since the snapshot cannot be added back
        /// (operationsIds only serves SaveSavedState), and the click flag is kept.
        /// </summary>
        public static void Load(GameplayObjectSavedState state, ref GameplayObject target)
        {
            target.Position = state.position;
            // Reading Rotation first refreshes the cached angle the setter compares against, which
            // an animation may have left stale.
            if (target.Rotation != state.rotation)
                target.Rotation = state.rotation;
            target.IsActive = state.isActive;
            target.IsVisible = state.isVisible;
        }
    }
}
