/*
 * Shows one group of gameplay objects at a time and moves to the next group each time any element
 * is clicked. Awake builds the stepping strategy for the configured type, subscribes to every
 * element's click event and, when active on start, shows only the elements whose SequenceIndex
 * equals the start index. Next asks the strategy for the following value, then shows the matching
 * elements, hides the rest and plays the named sound. Reset rewinds the stored value and the
 * strategy's state but leaves visibility unchanged.
 */
using System;
using System.Collections.Generic;
using EscapeEngine.Minigame;
using UnityEngine;

namespace EscapeEngine.Sequence
{
    [Serializable]
    public class Sequence : MonoBehaviour, IResettable
    {
        [SerializeField]
        private List<SequenceElement> sequenceElements = new List<SequenceElement>();

        [SerializeField]
        private SequenceType sequenceType;

        [SerializeField]
        private bool activeOnStart = true;

        [SerializeField]
        private int startSequenceIndex;

        /// <summary>
        /// Stays -1 unless Awake or Reset sets it. With the Ascending strategy, a first Next from
        /// -1 yields 0.
        /// </summary>
        private int _currentSequenceIndex = -1;

        [SerializeField, HideInInspector]
        private string playAudioName = string.Empty;

        private SequenceSwitchBehaviour _currentSequenceBehaviour;

        private void Awake()
        {
            // The strategy must exist before any click can reach Next, so it is built before
            // subscribing. Its field is still null here, so the early return cannot skip creation.
            SwitchSeqiuenceBehaviour(sequenceType);
            SetupSequenceElemtnts();

            if (activeOnStart)
            {
                _currentSequenceIndex = startSequenceIndex;
                ActivateSequenceIndex(_currentSequenceIndex);
            }
        }

        private void SetupSequenceElemtnts()
        {
            for (int i = 0; i < sequenceElements.Count; i++)
            {
                sequenceElements[i].SequenceGameplayObject.OnGameplayObjectClickEvent +=
                    HandleOnSequenceElementClickEvent;
            }
        }

        public void SwitchSeqiuenceBehaviour(SequenceType newSequenceType)
        {
            // A strategy is rebuilt only when the type changes or none exists yet. This lets a
            // PingPong strategy keep its direction across repeated calls with the same type.
            if (sequenceType == newSequenceType && _currentSequenceBehaviour != null)
                return;

            sequenceType = newSequenceType;

            switch (newSequenceType)
            {
                case SequenceType.Ascending:
                    _currentSequenceBehaviour = new SequenceSwitchBehaviourAscending();
                    break;
                case SequenceType.Descending:
                    _currentSequenceBehaviour = new SequenceSwitchBehaviourDescending();
                    break;
                case SequenceType.PingPong:
                    _currentSequenceBehaviour = new SequenceSwitchBehaviourPingPong();
                    break;
            }
        }

        private void HandleOnSequenceElementClickEvent(GameplayObject go)
        {
            Next();
        }

        public void ActivateSequenceIndex(int index)
        {
            // Matches on each element's SequenceIndex, not on its list position. Elements sharing
            // an index therefore appear together, and an index that no element has hides them all.
            for (int i = 0; i < sequenceElements.Count; i++)
            {
                SequenceElement element = sequenceElements[i];
                if (element.SequenceIndex == index)
                {
                    element.SequenceGameplayObject.IsActive = true;
                    element.SequenceGameplayObject.IsVisible = true;
                }
                else
                {
                    element.SequenceGameplayObject.IsActive = false;
                    element.SequenceGameplayObject.IsVisible = false;

                }
            }
        }

        public void Next()
        {
            // The strategy steps by list count. For example, Descending from 0 over three elements
            // gives 2.
            _currentSequenceIndex = _currentSequenceBehaviour.Next(sequenceElements, _currentSequenceIndex);
            ActivateSequenceIndex(_currentSequenceIndex);

            if (string.IsNullOrEmpty(playAudioName) == false)
                GameManager.Instance.AudioManager.PlaySound(playAudioName);
        }

        public void Reset()
        {
            _currentSequenceIndex = startSequenceIndex;

            if (_currentSequenceBehaviour != null)
            {
                _currentSequenceBehaviour.Reset();
            }
        }
    }
}
