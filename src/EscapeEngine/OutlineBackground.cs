/*
 * Shows this object's UISprite while the target is selected and hides it otherwise. The sprite is
 * fetched before base.Init subscribes, so the handlers always find it set.
 */
using UnityEngine;

namespace EscapeEngine
{
    public class OutlineBackground : OnSelectEffect {
        private UISprite _sprite;

        public override void Init(GameplayObject gameplayObject)
        {
            var widget = gameplayObject.GetComponent<UIWidget>();
            _sprite = GetComponent<UISprite>();
            base.Init(gameplayObject);
        }

        protected override void Activate(){
            _sprite.enabled = true;
        }

        protected override void Deactivate(){
            _sprite.enabled = false;
        }
    }
}
