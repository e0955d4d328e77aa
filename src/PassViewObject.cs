/*
 * Init creates the Java PassViewPlugin object and passes it this GameObject's name. OnDestroy
 * tells the plugin object to destroy itself, but only if Init ran.
 */
using UnityEngine;

public class PassViewObject : MonoBehaviour {
	private System.Action<string> callback;
	private AndroidJavaObject passView;

	public void Init(){
		passView = new AndroidJavaObject("com.giftgaming.PassViewPlugin");
		passView.Call("Init", name);
	}
	
	public void ShowNotification(string title, string notificationMessage){
	}

	public void CopyToClipboard(string textContent){
	}

	void OnDestroy(){
		if(passView == null) return;
		passView.Call("Destroy");
	}
}
