/*
 * Strategies that compute the next sequence value from the current one and the element count.
 * Sequence holds one strategy and calls Next on every click. Only PingPong keeps state, which
 * Reset clears.
 */
using System.Collections.Generic;
using EscapeEngine.Minigame;
using UnityEngine;

namespace EscapeEngine.Sequence
{
    public abstract class SequenceSwitchBehaviour : IResettable
    {
        public abstract int Next(List<SequenceElement> elements, int currentIndex);

        public virtual void Reset()
        {
        }
    }

    public class SequenceSwitchBehaviourAscending : SequenceSwitchBehaviour
    {
        public override int Next(List<SequenceElement> elements, int currentIndex)
        {
            currentIndex++;

            // Wraps past the end. With three elements, 2 becomes 3, which exceeds 2, so the result
            // is 0. On an empty list, any start gives 0.
            if (currentIndex > elements.Count - 1)
                currentIndex = 0;
            
            return currentIndex;
        }
    }

    public class SequenceSwitchBehaviourDescending : SequenceSwitchBehaviour
    {
        public override int Next(List<SequenceElement> elements, int currentIndex)
        {
            currentIndex--;

            // Wraps below zero to the last position. With three elements, 0 becomes -1, so the
            // result is 2. On an empty list the result is -1.
            if (currentIndex < 0)
                currentIndex = elements.Count - 1;

            return currentIndex;
        }
    }

    public class SequenceSwitchBehaviourPingPong : SequenceSwitchBehaviour
    {
        /// <summary>
        /// Starts descending, so the first step moves down. Reset restores that direction.
        /// </summary>
        private bool _isAscending = false;

        public override int Next(List<SequenceElement> elements, int currentIndex)
        {
            // With fewer than two elements there is nothing to bounce between, so the method logs
            // a warning and pins the result to 0.
            if (elements.Count < 2)
            {
                Debug.Log("WARNING! for sequence you need to set more than one elements");
                return 0;
            }

            if (_isAscending)
            {
                currentIndex++;

                // Bounces at the top. With four elements, stepping up from 3 gives 4, so the
                // direction flips and the result is 2, which avoids repeating 3.
                if (currentIndex > elements.Count - 1)
                {
                    _isAscending = false;
                    currentIndex = elements.Count - 2;
                }
            }
            else
            {
                currentIndex--;

                // Mirror bounce at the bottom. From 0 the step gives -1, so the direction flips
                // and the result is 1.
                if (currentIndex < 0)
                {
                    _isAscending = true;
                    currentIndex = 1;
                }
            }

            return currentIndex;
        }

        public override void Reset()
        {
            _isAscending = false;
        }
    }
}
