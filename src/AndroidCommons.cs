using UnityEngine;
using System.Collections.Generic;

namespace ObvaZo.Android {
	/// <summary>
	/// Bridge between Unity game engine and the Android operating system.
	/// </summary>
	public class AndroidCommons {
		
		///<summary>Scan filter flag for music files.</summary>
		public const int SCAN_MUSIC = 1;
		
		///<summary>Scan filter flag for picture files.</summary>
		public const int SCAN_PICTURES = 2;
		
		///<summary>Scan filter flag for video files.</summary>
		public const int SCAN_VIDEO = 4;
		
		///<summary>Default filter for scanning operations.</summary>
		static string musicFilter = ".mp3|.aac|.wma|.wav|.aiff";
		
		///<summary>Default filter for scanning operations.</summary>
		static string pictureFilter = ".jpg|.jpeg|.png|.gif|.tif|.tiff|.bmp";
		
		///<summary>Default filter for scanning operations.</summary>
		static string videoFilter = ".avi|.mov|.3gp|.mp4|.m4v|.mkv|.wmv|.mpg|.mpeg";		
		
		///<summary>The current android activity.</summary>
		static AndroidJavaObject currActivity;
		
		///<summary>Base class for signaling broadcasting messages sent to Java listeners in Unity.</summary>
		public delegate void Callback (string message);
		
		///<summary>Signal from the broadcast to the Unity receiver invoked when the user closes the file chooser (broadcast to Unity from Java).</summary>
		static Callback pickedCallback;
		
		///<summary>Event triggered when user closes the file chooser.</summary>
		public static event Callback FilePicked{
			// Lock-free add: read the current list, build a new combined delegate and publish it
			// only if the field still holds the list that was read. If another thread changed the
			// field in between, the loop retries, so no subscriber is lost. Delegate.Combine with
			// a null list simply returns the new handler.
			add{
				Callback current;
				Callback updated;
				do {
					current = pickedCallback;
					updated = (Callback) System.Delegate.Combine (current, value);
				} while (System.Threading.Interlocked.CompareExchange (ref pickedCallback, updated, current) != current);
			}
			// Lock-free remove, mirroring the add loop. Removing a handler that was never added
			// leaves the list unchanged, and removing the last one sets the field back to null.
			remove{
				Callback current;
				Callback updated;
				do {
					current = pickedCallback;
					updated = (Callback) System.Delegate.Remove (current, value);
				} while (System.Threading.Interlocked.CompareExchange (ref pickedCallback, updated, current) != current);
			}
		}
		
		///<summary>Signal from the broadcast to the Unity receiver invoked when the user closes the menu (broadcast to Unity from Java).</summary>
		static Callback optionsMenuCallback;
		
		///<summary>Event triggered when the user closes the menu.</summary>
		public static event Callback OptionsMenuClicked{
			// Same compare-and-swap pattern as FilePicked. Retry until the new list replaces
			// exactly the list that was read.
			add{
				Callback current;
				Callback updated;
				do {
					current = optionsMenuCallback;
					updated = (Callback) System.Delegate.Combine (current, value);
				} while (System.Threading.Interlocked.CompareExchange (ref optionsMenuCallback, updated, current) != current);
			}
			// Same compare-and-swap removal. An absent handler leaves the list unchanged.
			remove{
				Callback current;
				Callback updated;
				do {
					current = optionsMenuCallback;
					updated = (Callback) System.Delegate.Remove (current, value);
				} while (System.Threading.Interlocked.CompareExchange (ref optionsMenuCallback, updated, current) != current);
			}
		}
		
		///<summary>Signal from Java to Unity of a picture taken.</summary>
		static Callback pictureTakenCallback;
		
		///<summary>An event triggered when a picture was taken (broadcast to Unity from Java).</summary>
		public static event Callback PictureTaken{
			// Same compare-and-swap pattern as FilePicked.
			add{
				Callback current;
				Callback updated;
				do {
					current = pictureTakenCallback;
					updated = (Callback) System.Delegate.Combine (current, value);
				} while (System.Threading.Interlocked.CompareExchange (ref pictureTakenCallback, updated, current) != current);
			}
			// Same compare-and-swap removal as FilePicked.
			remove{
				Callback current;
				Callback updated;
				do {
					current = pictureTakenCallback;
					updated = (Callback) System.Delegate.Remove (current, value);
				} while (System.Threading.Interlocked.CompareExchange (ref pictureTakenCallback, updated, current) != current);
			}
		}
		
		///<summary>Signal from Java to Unity of a video captured.</summary>
		static Callback videoCapturedCallback;
		
		///<summary>An event triggered when a video was captured (broadcast to Unity from Java).</summary>
		public static event Callback VideoCaptured{
			// Same compare-and-swap pattern as FilePicked.
			add{
				Callback current;
				Callback updated;
				do {
					current = videoCapturedCallback;
					updated = (Callback) System.Delegate.Combine (current, value);
				} while (System.Threading.Interlocked.CompareExchange (ref videoCapturedCallback, updated, current) != current);
			}
			// Same compare-and-swap removal as FilePicked.
			remove{
				Callback current;
				Callback updated;
				do {
					current = videoCapturedCallback;
					updated = (Callback) System.Delegate.Remove (current, value);
				} while (System.Threading.Interlocked.CompareExchange (ref videoCapturedCallback, updated, current) != current);
			}
		}
		
		///<summary>Signal from Java to Unity of a directory picked.</summary>
		static Callback directoryChosenCallback;
		
		///<summary>An event triggered when a directory was picked (broadcast to Unity from Java).</summary>
		public static event Callback DirectoryChosen{
			// Same compare-and-swap pattern as FilePicked.
			add{
				Callback current;
				Callback updated;
				do {
					current = directoryChosenCallback;
					updated = (Callback) System.Delegate.Combine (current, value);
				} while (System.Threading.Interlocked.CompareExchange (ref directoryChosenCallback, updated, current) != current);
			}
			// Same compare-and-swap removal as FilePicked.
			remove{
				Callback current;
				Callback updated;
				do {
					current = directoryChosenCallback;
					updated = (Callback) System.Delegate.Remove (current, value);
				} while (System.Threading.Interlocked.CompareExchange (ref directoryChosenCallback, updated, current) != current);
			}
		}
		
		///<summary>Signal from Java to Unity of a scanning task finished.</summary>
		static Callback scanEndedCallback;
		
		///<summary>An event triggered whena scanning task finishes (broadcast to Unity from Java).</summary>
		public static event Callback ScanEnded{
			// Same compare-and-swap pattern as FilePicked.
			add{
				Callback current;
				Callback updated;
				do {
					current = scanEndedCallback;
					updated = (Callback) System.Delegate.Combine (current, value);
				} while (System.Threading.Interlocked.CompareExchange (ref scanEndedCallback, updated, current) != current);
			}
			// Same compare-and-swap removal as FilePicked.
			remove{
				Callback current;
				Callback updated;
				do {
					current = scanEndedCallback;
					updated = (Callback) System.Delegate.Remove (current, value);
				} while (System.Threading.Interlocked.CompareExchange (ref scanEndedCallback, updated, current) != current);
			}
		}
		
		///<summary>Invokes the signal FilePicked.</summary>
		public static void RaiseFilePicked (string message) {
			// With no subscribers the field is null, and invoking it would throw, so raising is a
			// no-op then.
			if (pickedCallback != null)
				pickedCallback (message);
		}
		
		///<summary>Invokes the signal OptionsMenuClicked.</summary>
		public static void RaiseOptionsMenuClicked (string message) {
			// Null when nobody subscribed; skip the call instead of throwing.
			if (optionsMenuCallback != null)
				optionsMenuCallback (message);
		}
		
		///<summary>Invokes the signal PictureTaken.</summary>
		public static void RaisePictureTaken (string message) {
			// Null when nobody subscribed; skip the call instead of throwing.
			if (pictureTakenCallback != null)
				pictureTakenCallback (message);
		}
		
		///<summary>Invokes the signal VideoCaptured.</summary>
		public static void RaiseVideoCaptured (string message) {
			// Null when nobody subscribed; skip the call instead of throwing.
			if (videoCapturedCallback != null)
				videoCapturedCallback (message);
		}
		
		///<summary>Invokes the signal DirectoryChosen.</summary>
		public static void RaiseDirectoryChosen (string message) {
			// Null when nobody subscribed; skip the call instead of throwing.
			if (directoryChosenCallback != null)
				directoryChosenCallback (message);
		}
		
		///<summary>Invokes the signal ScanEnded.</summary>
		public static void RaiseScanEnded (string message) {
			// Null when nobody subscribed; skip the call instead of throwing.
			if (scanEndedCallback != null)
				scanEndedCallback (message);
		}
		
		/// <summary>
		/// Gets the external data path. Usually maps to "/sdcard"
		/// </summary>
		/// <value>The external data path.</value>
		public static string externalDataPath {
			get {
				// Reads a Java field on the activity, not a method, so the activity class must
				// expose a string field with this exact name. Requires Init to have run first.
				return currActivity.Get<string> ("externalDataPath");	
			}
		}
		
		/// <summary>
		/// Initializes the utilities to allow from within de application to call native method in Java (object currentActivity must be available).
		/// </summary>
		public static void Init () {
			// Every other member goes through currActivity, so Init must run before any of them.
			// Until then the field is null and each call throws a NullReferenceException.
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
		
		/// <summary>
		/// Displays a short life Toast message with a status info. Useful for debugging sessions.
		/// </summary>
		/// <param name="msg">The message to be shown.</param>
		public static void Toast (string msg) {
			// The native method name must match the Java side exactly; a mismatch fails only at
			// run time.
			currActivity.Call ("toastMessage", msg);
		}
		
		/// <summary>
		/// Displays a short or long life Toast message with a status info. Useful for debugging sessions.
		/// </summary>
		/// <param name="msg">The message to be shown.</param>
		/// <param name="longMessage">If set to <c>true</c> displays for a long time, otherwise for a short time.</param>
		public static void Toast (string msg, bool longMessage) {
			// Same Java method name as the one-argument overload; Java picks the overload by the
			// (String, boolean) argument types.
			currActivity.Call ("toastMessage", msg, longMessage);
		}
		
		/// <summary>
		/// Toggles the flash light.
		/// </summary>
		public static void ToggleFlash() {
			currActivity.Call ("toggleFlash");
		}
		
		/// <summary>
		/// Takes a picture and saves it in a new file.
		/// </summary>
		/// <param name="handlerGameObject">Handler game object path.</param>
		/// <param name="methodName">Method name.</param>
		public static void TakePicture (string handlerGameObject, string methodName) {
			// The handler is passed as a path string that Java uses to address the Unity object,
			// so it must match the object's hierarchy path.
			currActivity.Call ("takePicture", handlerGameObject, methodName);
		}
		
		/// <summary>
		/// Shoots a video and saves it in a new file.
		/// </summary>
		/// <param name="handlerGameObject">Handler game object path.</param>
		/// <param name="methodName">Method name.</param>
		/// <param name="maxDurationsSec">Max durationS sec.</param>
		/// <param name="mmsQuality">If set to <c>true</c> mms quality.</param>
		public static void ShootVideo (string handlerGameObject, string methodName, int maxDurationsSec, bool mmsQuality) {
			// The int and bool are marshalled as Java int and boolean, which selects the matching
			// Java overload.
			currActivity.Call ("shootVideo", handlerGameObject, methodName, maxDurationsSec, mmsQuality);
		}
		
		/// <summary>
		/// Shoots a video and saves it in a new file.
		/// The resulting video is not MMS quality.
		/// </summary>
		/// <param name="handlerGameObject">Handler game object path.</param>
		/// <param name="methodName">Method name.</param>
		/// <param name="maxDurationsSec">Max durationS sec.</param>
		public static void ShootVideo (string handlerGameObject, string methodName, int maxDurationsSec) {
			// Delegates to the same native method with mmsQuality fixed to false.
			currActivity.Call ("shootVideo", handlerGameObject, methodName, maxDurationsSec, false);
		}
		
		/// <summary>
		/// Vibrate the device for a given number of milliseconds.
		/// </summary>
		/// <param name="millis">Time in milliseconds.</param>
		public static void Vibrate (long millis) {
			// The C# long maps to a Java long. Passing an int here would look for a different Java
			// signature.
			currActivity.Call ("vibrate", millis);			
		}
		
		/// <summary>
		/// Vibrate the device for a given set of milliseconds.
		/// </summary>
		/// <param name="pattern">A vector with time in milliseconds.</param>
		/// <param name="repeat">Repeat setting passed on to the native vibrator.</param>
		public static void Vibrate (long[] pattern, int repeat) {
			// The pattern array is marshalled as a Java long[]; the repeat value is forwarded
			// unchanged.
			currActivity.Call ("vibrate", pattern, repeat);			
		}
		
		/// <summary>
		/// Rate the app that is running using the default dialog.
		/// </summary>
		public static void RateApp() {
			currActivity.Call ("rateApp");
		}

		/// <summary>
		/// Rate the app that is running using a custom labelled dialog.
		/// </summary>
		/// <param name="dialogTitle">Dialog title.</param>
		/// <param name="dialogMessage">Dialog message.</param>
		/// <param name="buttonYes">Button yes.</param>
		/// <param name="buttonNo">Button no.</param>
		public static void RateApp (string dialogTitle, string dialogMessage, string buttonYes, string buttonNo) {
			// Custom labels are passed through as-is; the default dialog is used only by the
			// parameterless overload.
			currActivity.Call ("rateApp", dialogTitle, dialogMessage, buttonYes, buttonNo);
		}
		
		/// <summary>
		/// Opens a URL in the device browser using the default dialog.
		/// </summary>
		/// <param name="url">URL.</param>
		public static void OpenURL (string url) {
			currActivity.Call ("openURL", url);
		}
		
		/// <summary>
		/// Opens a URL in the device browser using a custom labelled dialog.
		/// </summary>
		/// <param name="url">The URL to be opened.</param>
		/// <param name="dialogMessage">Dialog message.</param>
		/// <param name="buttonYes">Button yes.</param>
		/// <param name="buttonNo">Button no.</param>
		public static void OpenURL (string url, string dialogMessage, string buttonYes, string buttonNo) {
			// The same Java method name as the single-argument overload, resolved on the Java side
			// by argument count.
			currActivity.Call ("openURL", url, dialogMessage, buttonYes, buttonNo);
		}
		
		/// <summary>
		/// Opens a URL in the device browser with no prompt.
		/// </summary>
		/// <param name="url">URL.</param>
		public static void OpenURLNoPrompt (string url) {
			currActivity.Call ("openURLNoPrompt", url);
		}
		
		/// <summary>
		/// Share the specified content using the native popup window.
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="subject">Subject (used as the email subject).</param>
		/// <param name="content">Content (URI or content).</param>
		public static void Share (string title, string subject, string content) {
			currActivity.Call ("share", title, subject, content);
		}
		
		/// <summary>
		/// Starts capturing the geolocalization.
		/// To define the update rate use StartLocalization(long interval, float distance).
		/// </summary>
		public static void StartLocalization () {
			currActivity.Call ("startLocalization");
		}
		
		/// <summary>
		/// Starts capturing the geolocalization.
		/// </summary>
		/// <param name="interval">The minimum update time in milliseconds.</param>
		/// <param name="distance">The minimum distance before update in meters.</param>
		public static void StartLocalization (long interval, float distance) {
			// Interval is a Java long in milliseconds and distance a Java float in meters. The C#
			// types must stay long and float to hit this signature.
			currActivity.Call ("startLocalization", interval, distance);
		}
		
		/// <summary>
		/// Stops thelocalization capturing and cleanup the listeners.
		/// </summary>
		public static void StopLocalization() { 
			currActivity.Call ("stopLocalization");
		}
		
		/// <summary>
		/// Gets the geolocation containing the latitude, the longitude and the altitude.
		/// </summary>
		/// <returns>A vector with the coordinates.</returns>
		public static double[] GetGeolocation () {
			// The returned array is read from Java as double[]. The summary lists latitude,
			// longitude and altitude in that order.
			return currActivity.Call<double[]> ("getGeolocation");
		}
		
		/// <summary>
		/// Starts tracking the sensor.
		/// To retrieve the current value use GetSensor().
		/// </summary>
		public static void StartSensor() {
			currActivity.Call ("startSensor");
		}
		
		/// <summary>
		/// Stops the sensor tracking ad cleanup the listeners.
		/// </summary>
		public static void StopSensor() {
			currActivity.Call ("stopSensor");
		}
		
		/// <summary>
		/// Gets the sensor value.
		/// </summary>
		/// <returns>The raw sensor value.</returns>
		public static float GetSensor() {
			// Returns whatever raw value the Java side reports. The summary asks for StartSensor
			// to be called before reading it.
			return currActivity.Call<float> ("getSensor");
		}
		
		/// <summary>
		/// Opens the file chooser. The picked path is sent to a game object and function.
		/// </summary>
		/// <param name="handlerGameObject">Handler game object</param>
		/// <param name="methodName">Method name.</param>
		public static void OpenFile(GameObject handlerGameObject, string methodName) {
			// Converts the object to its hierarchy path so Java can address it by name.
			OpenFile(GOAbsPath(handlerGameObject), methodName);
		}
		
		/// <summary>
		/// Opens the file chooser. The picked path is sent to a game object and function.
		/// </summary>
		/// <param name="handlerGameObject">Handler game object absolute path</param>
		/// <param name="methodName">Method name.</param>
		public static void OpenFile(string handlerGameObject, string methodName) {
			currActivity.Call ("openFile", handlerGameObject, methodName);
		}
		
		/// <summary>
		/// Adds an options menu item conected with an event.
		/// </summary>
		/// <param name="label">The label to show in the menu.</param>
		/// <param name="handlerGameObject">The game object that will receive the callback.</param>
		/// <param name="methodName">The name of the method to be called on the game object.</param>
		public static void AddOptionsMenuItem (string label, GameObject handlerGameObject, string methodName) {
			// Converts the object to its hierarchy path before passing it to Java.
			AddOptionsMenuItem(label, GOAbsPath(handlerGameObject), methodName);
		}
		
		/// <summary>
		/// Adds an options menu item conected with an event.
		/// </summary>
		/// <param name="label">The label to show in the menu.</param>
		/// <param name="handlerGameObject">The path to the game object that will receive the callback.</param>
		/// <param name="methodName">The name of the method to be called on the game object.</param>
		public static void AddOptionsMenuItem (string label, string handlerGameObject, string methodName) {
			currActivity.Call ("addOptionsMenuItem", label, handlerGameObject, methodName);
		}
		
		/// <summary>
		/// Clears the options menu from any custom menu item.
		/// </summary>
		public static void ClearOptionsMenu () {
			currActivity.Call ("clearOptionsMenu");
		}
		
		/// <summary>
		/// Opens the native Android options menu.
		/// </summary>
		public static void OpenOptionsMenu () {
			// Calls the Java variant whose name marks it as running on the UI thread, since the
			// Unity script thread is a different thread.
			currActivity.Call ("openOptionsMenuOnUIThread");
		}
		
		/// <summary>
		/// Closes the options menu.
		/// </summary>
		public static void CloseOptionsMenu () {
			// Also routed through the UI-thread variant, like OpenOptionsMenu.
			currActivity.Call ("closeOptionsMenuOnUIThread");
		}
		
		/// <summary>
		/// Opens a directory to be selected. Sends the seleted path back to the given game object and function.
		/// </summary>
		/// <param name="handlerGameObject">The game object that will handle the event.</param>
		/// <param name="methodName">The name of the function called when event is sent.</param>
		public static void OpenDirectory(GameObject handlerGameObject, string methodName) {
			// Converts the object to its hierarchy path, then uses the string overload.
			OpenDirectory(GOAbsPath(handlerGameObject), methodName);
		}
		
		/// <summary>
		/// Opens a directory to be selected. Sends the seleted path back to the given game object and function.
		/// </summary>
		/// <param name="handlerGameObject">The path to the game object that will handle the event.</param>
		/// <param name="methodName">The name of the function called when event is sent.</param>
		public static void OpenDirectory(string handlerGameObject, string methodName) {
			currActivity.Call ("openDirectory", handlerGameObject, methodName);
		}
		
		/// <summary>
		/// Opens a directory with a dialog message to be selected. Sends the seleted path back to the given game object and function.
		/// </summary>
		/// <param name="handlerGameObject">The game object that will handle the event.</param>
		/// <param name="methodName">The name of the function called when event is sent.</param>
		/// <param name="title">A customized title to message to be shown.</param>
		public static void OpenDirectory(GameObject handlerGameObject, string methodName, string title) {
			// Calls Java directly with the converted path, which is equivalent to the string
			// overload with a title.
			currActivity.Call ("openDirectory", GOAbsPath(handlerGameObject), methodName, title);
		}
		
		/// <summary>
		/// Opens a directory with a dialog message to be selected. Sends the seleted path back to the given game object and function.
		/// </summary>
		/// <param name="handlerGameObject">The path to the game object that will handle the event.</param>
		/// <param name="methodName">The name of the function called when event is sent.</param>
		/// <param name="title">A customized title to message to be shown.</param>
		public static void OpenDirectory(string handlerGameObject, string methodName, string title) {
			currActivity.Call ("openDirectory", handlerGameObject, methodName, title);
		}

		/// <summary>
		/// Scan path for files with the given extensions.
		/// Specify multiple extensions in the filter as pipe separated values.
		/// </summary>
		/// <param name="handlerGameObject">The game object that will handle the event.</param>
		/// <param name="methodName">The name of the function called when event is sent.</param>
		/// <param name="path">Path to be scanned.</param>
		/// <param name="filter">Filter.</param>
		public static void ScanFiles (GameObject handlerGameObject, string methodName, string path, string filter) {
			// Converts the object to its hierarchy path, then uses the string overload.
			ScanFiles (GOAbsPath(handlerGameObject), methodName, path, filter);
		}
		
		/// <summary>
		/// Scan path for files with the given extensions.
		/// Specify multiple extensions in the filter as pipe separated values.
		/// </summary>
		/// <param name="handlerGameObject">The path to the game object that will handle the event.</param>
		/// <param name="methodName">The name of the function called when event is sent.</param>
		/// <param name="path">Path to be scanned.</param>
		/// <param name="filter">Filter.</param>
		public static void ScanFiles (string handlerGameObject, string methodName, string path, string filter) {
			currActivity.Call ("scanFiles", handlerGameObject, methodName, path, filter);
		}
		
		/// <summary>
		/// Scans the media in a given path using a filter (OR combination) of AndroidCommons.SCAN_MUSIC | AndroidCommons.SCAN_PICTURES | AndroidCommons.SCAN_VIDEO.
		/// Some defaults extensions for each filter are given.
		///To define custom filters call AndroidCommons.AddMusicFilter, AndroidCommons.AddPictureFilter or AndroidCommons.AddVideoFilter, before calling this method.
		/// </summary>
		/// <param name="handlerGameObject">The game object that will handle the event.</param>
		/// <param name="methodName">The name of the function called when event is sent.</param>
		/// <param name="path">Path to be scanned.</param>
		/// <param name="filter">Combination of AndroidCommons.SCAN_MUSIC, AndroidCommons.SCAN_PICTURES, AndroidCommons.SCAN_VIDEO.</param>
		public static void ScanMedia (GameObject handlerGameObject, string methodName, string path, int filter) {
			ScanMedia (GOAbsPath(handlerGameObject), methodName, path, filter);
		}
		
		/// <summary>
		/// Scans the media in a given path using a filter (OR combination) of AndroidCommons.SCAN_MUSIC | AndroidCommons.SCAN_PICTURES | AndroidCommons.SCAN_VIDEO.
		/// Some defaults extensions for each filter are given.
		///To define custom filters call AndroidCommons.AddMusicFilter, AndroidCommons.AddPictureFilter or AndroidCommons.AddVideoFilter, before calling this method.
		/// </summary>
		/// <param name="handlerGameObject">The path to the game object that will handle the event.</param>
		/// <param name="methodName">The name of the function called when event is sent.</param>
		/// <param name="path">Path to be scanned.</param>
		/// <param name="filter">Combination of AndroidCommons.SCAN_MUSIC, AndroidCommons.SCAN_PICTURES, AndroidCommons.SCAN_VIDEO.</param>
		public static void ScanMedia (string handlerGameObject, string methodName, string path, int filter) {
			// The combined pipe-separated extension list. It stays empty if no known flag bit is
			// set, and an empty filter is still passed on to ScanFiles.
			string f = "";
			
			// Flags are bits (1, 2, 4) and are tested independently, so any combination works.
			// Unknown bits are ignored.
			if ((filter & SCAN_MUSIC) == SCAN_MUSIC)
				f = musicFilter;
			
			// A pipe is inserted only when something precedes it, so the list never starts with
			// "|". For example, SCAN_MUSIC | SCAN_PICTURES (3) gives musicFilter + "|" +
			// pictureFilter.
			if ((filter & SCAN_PICTURES) == SCAN_PICTURES)
				f = f + ((f.Length>0)?"|":"") + pictureFilter;
			
			// For example, filter 5 (SCAN_MUSIC | SCAN_VIDEO) gives music extensions, then "|",
			// then video extensions. If the music filter was set to empty, no leading pipe
			// appears.
			if ((filter & SCAN_VIDEO) == SCAN_VIDEO)
				f = f + ((f.Length>0)?"|":"") + videoFilter;
			
			ScanFiles(handlerGameObject, methodName, path, f);
		}
		
		/// <summary>
		/// Changes the filter for scanning music files.
		/// </summary>
		/// <param name="filter">The new filter.</param>
		public static void SetMusicFilter (string filter) {
			// Replaces the whole list. Pass pipe-separated extensions, for example ".mp3|.ogg".
			musicFilter = filter;
		}
		
		/// <summary>
		/// Adds a new file extension to the filter for scanning music files.
		/// </summary>
		/// <param name="extension">The new filter extension.</param>
		public static void AddMusicFilter (string extension) {
			// The separator is added only if the list is non-empty, so "" plus ".ogg" gives
			// ".ogg", not "|.ogg". Duplicates are not checked.
			musicFilter = musicFilter + ((musicFilter.Length>0)?"|":"") + extension;
		}
		
		/// <summary>
		/// Changes the filter for scanning picture files.
		/// </summary>
		/// <param name="filter">The new filter.</param>
		public static void SetPictureFilter (string filter) {
			// Replaces the whole list with pipe-separated extensions.
			pictureFilter = filter;
		}
		
		/// <summary>
		/// Adds a new file extension to the filter for scanning picture files.
		/// </summary>
		/// <param name="extension">The new filter extension.</param>
		public static void AddPictureFilter (string extension) {
			// Same rule as AddMusicFilter: no leading pipe on an empty list, and duplicates are
			// kept.
			pictureFilter = pictureFilter + ((pictureFilter.Length>0)?"|":"") + extension;
		}
		
		/// <summary>
		/// Changes the filter for scanning video files.
		/// </summary>
		/// <param name="filter">The new filter.</param>
		public static void SetVideoFilter (string filter) {
			// Replaces the whole list with pipe-separated extensions.
			videoFilter = filter;
		}
		
		/// <summary>
		/// Adds a new file extension to the filter for scanning video files.
		/// </summary>
		/// <param name="extension">The new filter extension.</param>
		public static void AddVideoFilter (string extension) {
			// Same rule as AddMusicFilter: no leading pipe on an empty list, and duplicates are
			// kept.
			videoFilter = videoFilter + ((videoFilter.Length>0)?"|":"") + extension;
		}
		
		/// <summary>
		/// Kills the scanning task.
		/// </summary>
		public static void KillFileScan () {
			// Asks the Java side to stop the running scan.
			currActivity.Call("killFileScan");
		}
		
		/// <summary>
		/// Debug a message in the given "tag" (Android Console).
		/// </summary>
		/// <param name="lv">Level of the message.</param>
		/// <param name="tag">Logging tag (category).</param>
		/// <param name="line">Line to be printed.</param>
		public static void Debug (LogLevel lv, string tag, string line) {
			// The single-letter code tells the Java side which log priority to use.
			char c = '\0';
			switch(lv) {
				// Info shares its branch with default, so any out-of-range LogLevel value is
				// logged as info.
				case LogLevel.Info:
				default:
					c = 'i';
					break;
				case LogLevel.Debug:
					c = 'd';
					break;
				case LogLevel.Warning:
					c = 'w';
					break;
				case LogLevel.Error:
					c = 'e';
					break;
			}
			// The C# char is marshalled as a Java char.
			currActivity.Call("debug", c, tag, line);
		}
		
		/// <summary>
		/// Converts a file to a texture.
		/// </summary>
		/// <returns>The texture or null in case of error.</returns>
		/// <param name="path">The path in the file system.</param>
		public static Texture2D File2Texture (string path) {
			// Any exception while loading yields null instead of propagating to the caller.
			try {
				// Reads and decodes the file on the calling thread, so the method returns a
				// finished texture synchronously without waiting for frames.
				Texture2D texture = new Texture2D(2, 2);
				texture.LoadImage(System.IO.File.ReadAllBytes(path));
				return texture;
			} catch {
				return null;
			}
		}
		
		/// <summary>
		/// Builds the object's absolute hierarchy path, which the Java side sends messages back to.
		/// </summary>
		static string GOAbsPath (GameObject obj) {
			// Starts with the leaf name; ancestors are prepended as the loop walks up.
			string ret = "/"+obj.name;
			// Stops at the root, whose parent is null. For example, "Btn" under "Canvas" yields
			// "/Canvas/Btn".
			while (obj.transform.parent != null) {
				obj = obj.transform.parent.gameObject;
				// Prepending keeps root-first order even though the walk goes leaf to root.
				ret = "/" + obj.name + ret;
			}
			// Always starts with "/" and has one segment per level; a root object gives just
			// "/Name".
			return ret;
		}
	}
	
	///<summary>Log level for Debug output.</summary>
	public enum LogLevel : byte {
		///<summary>Normal information.</summary>
		Info,
		///<summary>Debugging information.</summary>
		Debug,
		///<summary>Warning message.</summary>
		Warning,
		///<summary>Error massage.</summary>
		Error
	}
}
