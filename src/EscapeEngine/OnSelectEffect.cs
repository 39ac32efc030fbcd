/*
 * Base class for visuals that follow a GameplayObject's selection. Init stores the target and
 * subscribes, the handler calls Activate on select and Deactivate on deselect, and OnDestroy
 * unsubscribes. Nothing reacts until Init runs, and each call to Init adds another subscription.
 */
using UnityEngine;

namespace EscapeEngine
{
    public abstract class OnSelectEffect : MonoBehaviour {
        [SerializeField]
        private GameplayObject _targetGameplayObject;

        public virtual void Init(GameplayObject gameplayObject){
            _targetGameplayObject = gameplayObject;
            _targetGameplayObject.SelectionChanged += TargetGameplayObjectSelectionChanged;
        }
        protected void TargetGameplayObjectSelectionChanged(GameplayObject sender, bool isSelected){
            if (isSelected){
                Activate();
            }
            else{
                Deactivate();
            }
        }

        protected abstract void Activate();
        protected abstract void Deactivate();

        void OnDestroy(){
            if (_targetGameplayObject != null){
                _targetGameplayObject.SelectionChanged -= TargetGameplayObjectSelectionChanged;
            }
        }
    }

}
