using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using ObvaZo.Android;
using UnityEngine;

namespace ObvaZo.Android.Tests {
	[TestFixture]
	public class AndroidCommonsTest {
		const string Music = ".mp3|.aac|.wma|.wav|.aiff";
		const string Pictures = ".jpg|.jpeg|.png|.gif|.tif|.tiff|.bmp";
		const string Video = ".avi|.mov|.3gp|.mp4|.m4v|.mkv|.wmv|.mpg|.mpeg";

		[SetUp]
		public void SetUp () {
			AndroidCommons.Init ();
			// Clearing after Init drops whatever Init itself recorded, so each test compares only
			// the calls it makes.
			AndroidJavaObject.Calls.Clear ();
		}

		static string[] Calls () {
			return AndroidJavaObject.Calls.Select (c => c.ToString ()).ToArray ();
		}

		/// <summary>
		/// Clears first so that Single finds exactly one scanFiles call, and returns that call's
		/// fourth argument, the joined filter string.
		/// </summary>
		static string ScannedFilter (int flags) {
			AndroidJavaObject.Calls.Clear ();
			AndroidCommons.ScanMedia ("/Scanner", "OnScan", "/sdcard", flags);
			return (string) AndroidJavaObject.Calls.Single (c => c.Method == "scanFiles").Args[3];
		}

		[Test]
		public void ScanMediaJoinsTheFiltersOfItsFlags () {
			// Music comes before Pictures or Video in the joined filter, with one pipe between the
			// groups.
			Assert.AreEqual (Music + "|" + Pictures, ScannedFilter (AndroidCommons.SCAN_MUSIC | AndroidCommons.SCAN_PICTURES));
			Assert.AreEqual (Music + "|" + Video, ScannedFilter (AndroidCommons.SCAN_MUSIC | AndroidCommons.SCAN_VIDEO));
			Assert.AreEqual ("", ScannedFilter (0));
			// Flags 0 and 8 both give an empty filter.
			Assert.AreEqual ("", ScannedFilter (8));
			// Only the last scan is still recorded, and its empty filter prints as "String " with
			// a trailing space.
			Assert.AreEqual ("scanFiles(String /Scanner, String OnScan, String /sdcard, String )", Calls ()[0]);
		}

		[Test]
		public void FilterChangesKeepOnePipeBetweenExtensions () {
			try {
				// With the music filter empty, the joined result must not start with a pipe.
				AndroidCommons.SetMusicFilter ("");
				Assert.AreEqual (Video, ScannedFilter (AndroidCommons.SCAN_MUSIC | AndroidCommons.SCAN_VIDEO));
				// Adding to an empty filter gives ".ogg" with no leading pipe, while adding
				// ".webp" appends after one pipe.
				AndroidCommons.AddMusicFilter (".ogg");
				AndroidCommons.AddPictureFilter (".webp");
				Assert.AreEqual (".ogg|" + Pictures + "|.webp", ScannedFilter (AndroidCommons.SCAN_MUSIC | AndroidCommons.SCAN_PICTURES));
			} finally {
				// Restores the defaults even when an assert fails, so later tests see the usual
				// filters; the video filter is left untouched here.
				AndroidCommons.SetMusicFilter (Music);
				AndroidCommons.SetPictureFilter (Pictures);
			}
		}

		[Test]
		public void GameObjectOverloadsHandOnTheHierarchyPath () {
			GameObject root = new GameObject ("Root"), child = new GameObject ("Child");
			child.transform.parent = root.transform;
			// The expected path is built from the parent chain, so the child under Root gives
			// "/Root/Child".
			AndroidCommons.OpenFile (child, "OnFile");
			AndroidCommons.OpenDirectory (root, "OnDir", "Pick");
			CollectionAssert.AreEqual (new[] {
				"openFile(String /Root/Child, String OnFile)",
				"openDirectory(String /Root, String OnDir, String Pick)" }, Calls ());
		}

		[Test]
		public void DebugHandsOnTheLetterOfEachLevel () {
			// The undefined level 9 is expected to give 'i', the same letter as Info.
			foreach (LogLevel level in new[] { LogLevel.Info, LogLevel.Debug, LogLevel.Warning, LogLevel.Error, (LogLevel) 9 })
				AndroidCommons.Debug (level, "tag", "line");
			CollectionAssert.AreEqual (new[] { 'i', 'd', 'w', 'e', 'i' }, AndroidJavaObject.Calls.Select (c => c.Args[0]).ToArray ());
			Assert.AreEqual ("debug(Char i, String tag, String line)", Calls ()[0]);
		}

		[Test]
		public void EachEventReachesItsSubscribersUntilTheyLeave ([Values ("FilePicked", "OptionsMenuClicked", "PictureTaken",
				"VideoCaptured", "DirectoryChosen", "ScanEnded")] string name) {
			// Looks up each event and its matching Raise method by name, so one test body covers
			// all six events.
			var ev = typeof(AndroidCommons).GetEvent (name);
			Action<string> raise = m => typeof(AndroidCommons).GetMethod ("Raise" + name).Invoke (null, new object[] { m });
			string first = null, second = null;
			AndroidCommons.Callback one = m => first = m, two = m => second = m;
			// Raising with no subscribers must not throw.
			raise ("nobody listens");
			ev.AddEventHandler (null, one);
			ev.AddEventHandler (null, two);
			raise ("both");
			Assert.AreEqual (new[] { "both", "both" }, new[] { first, second });
			ev.RemoveEventHandler (null, one);
			raise ("only two");
			Assert.AreEqual (new[] { "both", "only two" }, new[] { first, second });
			// Removes the last handler so later cases start with no subscribers.
			ev.RemoveEventHandler (null, two);
		}

		[Test]
		public void File2TextureLoadsAFileAndGivesNullForAMissingOne () {
			string path = Path.GetTempFileName ();
			try {
				File.WriteAllBytes (path, new byte[] { 1, 2, 3 });
				Assert.AreEqual (new byte[] { 1, 2, 3 }, AndroidCommons.File2Texture (path).data);
			} finally {
				File.Delete (path);
			}
			// The file is deleted by now, so a missing file must give null.
			Assert.IsNull (AndroidCommons.File2Texture (path));
		}

		[Test]
		public void CallsReachTheJavaMembersWithTheirTypes () {
			string path = AndroidCommons.externalDataPath;
			AndroidCommons.Toast ("hi");
			AndroidCommons.Toast ("hi", true);
			AndroidCommons.ToggleFlash ();
			AndroidCommons.TakePicture ("/Cam", "OnPic");
			AndroidCommons.ShootVideo ("/Cam", "OnVid", 10);
			// Without the fourth argument, the recorded call carries Boolean False.
			AndroidCommons.ShootVideo ("/Cam", "OnVid", 5, true);
			AndroidCommons.Vibrate (500L);
			AndroidCommons.Vibrate (new long[] { 100, 200 }, -1);
			AndroidCommons.RateApp ();
			AndroidCommons.RateApp ("t", "m", "y", "n");
			AndroidCommons.OpenURL ("http://x");
			AndroidCommons.OpenURL ("http://x", "m", "y", "n");
			AndroidCommons.OpenURLNoPrompt ("http://x");
			AndroidCommons.Share ("t", "s", "c");
			AndroidCommons.StartLocalization ();
			AndroidCommons.StartLocalization (1000L, 2.5f);
			AndroidCommons.StopLocalization ();
			double[] location = AndroidCommons.GetGeolocation ();
			AndroidCommons.StartSensor ();
			AndroidCommons.StopSensor ();
			float light = AndroidCommons.GetSensor ();
			AndroidCommons.OpenDirectory ("/Dir", "OnDir");
			AndroidCommons.AddOptionsMenuItem ("Help", "/Menu", "OnMenu");
			AndroidCommons.ClearOptionsMenu ();
			// Opening and closing the menu are expected to reach the UI-thread variants of the
			// Java methods.
			AndroidCommons.OpenOptionsMenu ();
			AndroidCommons.CloseOptionsMenu ();
			AndroidCommons.ScanFiles ("/Scan", "OnScan", "/sdcard", ".txt");
			AndroidCommons.KillFileScan ();
			Assert.IsNull (path);
			Assert.IsNull (location);
			Assert.AreEqual (0f, light);
			CollectionAssert.AreEqual (new[] {
				"externalDataPath()",
				"toastMessage(String hi)",
				"toastMessage(String hi, Boolean True)",
				"toggleFlash()",
				"takePicture(String /Cam, String OnPic)",
				"shootVideo(String /Cam, String OnVid, Int32 10, Boolean False)",
				"shootVideo(String /Cam, String OnVid, Int32 5, Boolean True)",
				"vibrate(Int64 500)",
				"vibrate(Int64[] {100, 200}, Int32 -1)",
				"rateApp()",
				"rateApp(String t, String m, String y, String n)",
				"openURL(String http://x)",
				"openURL(String http://x, String m, String y, String n)",
				"openURLNoPrompt(String http://x)",
				"share(String t, String s, String c)",
				"startLocalization()",
				"startLocalization(Int64 1000, Single 2.5)",
				"stopLocalization()",
				"getGeolocation()",
				"startSensor()",
				"stopSensor()",
				"getSensor()",
				"openDirectory(String /Dir, String OnDir)",
				"addOptionsMenuItem(String Help, String /Menu, String OnMenu)",
				"clearOptionsMenu()",
				"openOptionsMenuOnUIThread()",
				"closeOptionsMenuOnUIThread()",
				"scanFiles(String /Scan, String OnScan, String /sdcard, String .txt)",
				"killFileScan()" }, Calls ());
		}
	}
}
