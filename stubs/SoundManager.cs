// Stand-in for the sound asset: plays nothing and keeps the names of the effects played, in order.
using System.Collections.Generic;

public static class SoundManager
{
	public static List<string> played = new List<string>();

	public static void PlaySFX(string name)
	{
		played.Add(name);
	}
}
