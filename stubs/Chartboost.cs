// Plain stand-in for the Chartboost ad SDK: it shows no ad, and records and prints where one was asked for.
using System;
using System.Collections.Generic;

namespace ChartboostSDK {
	public static class CBLocation {
		public const string MainMenu = "Main Menu";
	}

	public static class Chartboost {
		public static readonly List<string> asked = new List<string>();
		public static void showInterstitial(string location){
			asked.Add(location);
			Console.WriteLine("Ad: interstitial asked for at " + location + ", none shown");
		}
	}
}
