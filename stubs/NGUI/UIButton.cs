// Stand-in for NGUI's UIButton, as far as the game uses it: the name of the sprite the button
// shows in its normal state. The stand-in keeps the name only; it swaps no sprites on hover or
// press, and the game sets the shown sprite itself.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    [SerializeField]
    private string mNormalSprite;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set { mNormalSprite = value; }
    }
}
