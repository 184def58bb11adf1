// Plays Unity's part for the C# library: builds a small scene tree, makes a few calls as a game would and
// prints each Java call that reached the Unity stand-in.
using System;
using ObvaZo.Android;
using UnityEngine;

public class Example {
	public static void Main () {
		GameObject canvas = new GameObject ("Canvas"), browser = new GameObject ("Browser");
		browser.transform.parent = canvas.transform;

		AndroidCommons.Init ();
		AndroidCommons.Toast ("Hello from Unity", true);
		AndroidCommons.OpenFile (browser, "OnFilePicked");
		AndroidCommons.ScanMedia (browser, "OnScanEnded", "/sdcard/Music", AndroidCommons.SCAN_MUSIC | AndroidCommons.SCAN_VIDEO);
		AndroidCommons.Debug (LogLevel.Warning, "Example", "done");

		foreach (AndroidJavaObject.JavaCall call in AndroidJavaObject.Calls)
			Console.WriteLine (call);
	}
}
