// Stand-in for Apple's Game Center: keeps the scores reported, each with its difficulty.
using System.Collections.Generic;

public static class GameCenter
{
	public static List<int[]> reported = new List<int[]>();

	public static void ReportScore(int score, int difficulty)
	{
		reported.Add(new int[] { score, difficulty });
	}
}
