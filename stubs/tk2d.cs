// Stand-in for 2D Toolkit (tk2d), the renderer: it keeps what the scripts set and draws nothing.
using UnityEngine;

public class tk2dSprite : Component
{
	public Vector3 scale;
}

public class tk2dTiledSprite : Component
{
	public int spriteId;
	public string[] spriteNames = new string[0];

	public int GetSpriteIdByName(string name)
	{
		return System.Array.IndexOf(spriteNames, name);
	}
}

public class tk2dSpriteAnimator : Component
{
	public string clip;

	public void Play(string name)
	{
		clip = name;
	}
}

public class tk2dCamera : Component
{
	public Settings CameraSettings = new Settings();

	public class Settings
	{
		public float orthographicPixelsPerMeter = 100f;
	}
}
