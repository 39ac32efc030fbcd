/*
 * Serializable pair that binds one gameplay object to the sequence index at which Sequence shows
 * it. It is filled in the inspector or through the constructor and read through getter-only
 * properties.
 */
using System;
using UnityEngine;

namespace EscapeEngine.Sequence
{
    [Serializable]
    public class SequenceElement
    {
        [SerializeField]
        private GameplayObject sequenceGameplayObject;
        [SerializeField]
        private int sequenceIndex;

        public GameplayObject SequenceGameplayObject
        {
            get { return sequenceGameplayObject; }
        }

        public int SequenceIndex
        {
            get { return sequenceIndex; }
        }

        public SequenceElement(GameplayObject gpo, int index)
        {
            sequenceGameplayObject = gpo;
            sequenceIndex = index;
        }
    }
}
