using UnityEngine;

public class EmojiMsg : MonoBehaviour
{
	public UISprite sprite;
	public UISprite bg;
}
