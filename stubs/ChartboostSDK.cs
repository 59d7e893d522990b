// Stand-in for the Chartboost ad SDK (ChartboostSDK), with no network: an interstitial is always
// there, and showing it prints a line.
using System;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation ("Default");
		readonly string name;

		CBLocation (string name)
		{
			this.name = name;
		}

		public override string ToString ()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		public static bool hasInterstitial (CBLocation location)
		{
			return true;
		}

		public static void showInterstitial (CBLocation location)
		{
			Console.WriteLine ("Chartboost interstitial " + location);
		}
	}
}
