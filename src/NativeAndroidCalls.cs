/*
 * Holds the same lazy activity and plugin setup as AndroidToast, repeated in both methods.
 * Whichever method is called first performs the setup and caches the objects in instance fields,
 * and both methods then post their call to the activity's UI thread. showMessage asks the plugin
 * for a toast and copyToClipboard asks it to copy text. Because the cache lives in instance
 * fields, a caller that creates a new instance for each call repeats the setup every time.
 */
using UnityEngine;

public class NativeAndroidCalls : MonoBehaviour {

	private AndroidJavaObject androidToast = null;
	private AndroidJavaObject activityContext;
	public void showMessage(string message){
		//NOTE: This function will not touch any Unity pure objects to avoid mixing threads);
		//AndroidJavaClass is disposable so to ensure it is true we create it and get rid of it immediately.
		if(androidToast == null){
			using(AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
				activityContext = activityClass.GetStatic<AndroidJavaObject>("currentActivity");}

				using(AndroidJavaClass androidToastClass = new AndroidJavaClass("com.giftgaming.androidToastPlugin.AndroidToast")){
					if(androidToastClass != null){
						androidToast = androidToastClass.CallStatic<AndroidJavaObject>("instance");
						androidToast.Call("setContext", activityContext);}}}
		if(androidToast != null){
			//On Android you can't touch Views on a different thread. Since this show the appropriate warning
			//we show the toast on the main UI thread (this is not the Unity Thread (Which in iOS is!)): 
			activityContext.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidToast.Call("showToast", message);}));}}

	public void copyToClipboard(string content){
		// Same setup as in showMessage, so either method can be the first one called on an
		// instance.
		if(androidToast == null){
			using(AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
				activityContext = activityClass.GetStatic<AndroidJavaObject>("currentActivity");}
			using(AndroidJavaClass androidToastClass = new AndroidJavaClass("com.giftgaming.androidToastPlugin.AndroidToast")){
				if(androidToastClass != null){
					androidToast = androidToastClass.CallStatic<AndroidJavaObject>("instance");
					androidToast.Call("setContext", activityContext);}}}
		if(androidToast != null){
			//On Android you can't touch Views on a different thread. Since this show the appropriate warning
			//we show the toast on the main UI thread (this is not the Unity Thread (Which in iOS is!)): 
			activityContext.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidToast.Call("copyToClipboard", content);}));}}}
