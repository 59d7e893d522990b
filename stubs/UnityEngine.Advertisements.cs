// Stand-in for Unity Ads (UnityEngine.Advertisements), with no network: a video is always ready,
// and showing it prints a line.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool IsReady ()
		{
			return true;
		}

		public static void Show ()
		{
			Console.WriteLine ("Unity Ads video");
		}
	}
}
