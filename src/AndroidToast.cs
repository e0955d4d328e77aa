/*
 * Shows an Android toast through a Java plugin. On the first call it fetches Unity's current
 * activity and the plugin singleton, hands the activity to the plugin as its context, and caches
 * both. The toast call is then posted to the activity's UI thread. Later calls reuse the cached
 * objects.
 */
using UnityEngine;

public class AndroidToast {
	private AndroidJavaObject androidToast = null;
	private AndroidJavaObject activityContext;
	public void showMessage(string message){
		//AndroidJavaClass is disposable so to ensure it is true we create it and get rid of it immediately.
		if(androidToast == null){
			using(AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
				activityContext = activityClass.GetStatic<AndroidJavaObject>("currentActivity");}
			
			// The activity must be fetched first, because setContext below passes it to the
			// plugin.
			using(AndroidJavaClass androidToastClass = new AndroidJavaClass("com.giftgaming.androidToastPlugin.AndroidToast")){
				if(androidToastClass != null){
					androidToast = androidToastClass.CallStatic<AndroidJavaObject>("instance");
					androidToast.Call("setContext", activityContext);
				}
			}
		}
		if(androidToast != null){
			//On Android you can't touch Views on a different thread. Since this show the appropriate warning
			//we show the toast on the main UI thread (this is not the Unity Thread (Which in iOS is!)): 
			activityContext.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				androidToast.Call("showToast", message);
			}));
		}
	}
}
