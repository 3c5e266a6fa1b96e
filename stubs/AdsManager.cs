// Stand-in for the game's ad manager and the ad service behind it: it shows no ads, and each
// banner call prints one line.
using System;

public class AdsManager
{
	static AdsManager shared = new AdsManager();

	public static AdsManager SharedObject()
	{
		return shared;
	}

	public void ShowBanner()
	{
		Console.WriteLine("show banner");
	}

	public void HideBanner()
	{
		Console.WriteLine("hide banner");
	}
}
