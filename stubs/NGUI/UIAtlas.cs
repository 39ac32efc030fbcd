// Stand-in for NGUI's UIAtlas: the sprite sheet a UISprite names its sprite in. The game only
// references atlases, so it is a plain script with no content.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
