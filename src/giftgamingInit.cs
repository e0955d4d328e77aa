/*
 * Hooks between the giftgaming SDK and the platform. Start sends "detectPlatform" with
 * "UNITY_ANDROID" to the components on this GameObject. The iOS hooks are empty, and the Android
 * toast and clipboard hooks forward to a fresh NativeAndroidCalls each time. Coupon pass bytes are
 * written to the path the SDK supplies. The capture fix adds one copy of the SDK's fix prefab
 * under every Canvas and later removes those copies by finding their ZCaptureFixObject components.
 */
using UnityEngine;
using giftgamingSDK; // Access the giftgaming services and delegates
using System.IO; // For saving file coupon pass

public class giftgamingInit : MonoBehaviour  {
	void Start () {
		// SendMessage calls a matching "detectPlatform" method on every MonoBehaviour on this
		// GameObject; with the default options Unity logs an error if none has one.
		SendMessage("detectPlatform", "UNITY_ANDROID");
	}

	public void showPassView(){
		Debug.Log("Passbook support deprecated in giftgaming");
	}

	public void showiOSNotification(string messageDescription){}
	public void showiOSAPIKeyWarning(){}
	public void showiOSPrefsSavedNotification(){}
	public void showiOSGiftSavedNotification(string giftName){}
	public void showiOSClosedNotification(string closedMessage){}
	public void copyToiOSClipboard(string content){}

	public void showToast(string toastMsg){
		// A new NativeAndroidCalls is made per call, so its activity and plugin lookup runs again
		// each time.
		NativeAndroidCalls androidToast = new NativeAndroidCalls();
		androidToast.showMessage(toastMsg);
	}

	public void copyToAndroidClipboard(string content){
		NativeAndroidCalls androidToast = new NativeAndroidCalls();
		androidToast.copyToClipboard(content);
	}

	public void cacheCouponPass(byte[] pass){
		// WriteAllBytes creates the file or overwrites an existing one at that path.
		File.WriteAllBytes(giftgaming.use.getCouponCacheTarget(), pass);
	}

	public void applyUnity5CaptureFix(){
		Canvas[]canvasControllers = UnityEngine.Object.FindObjectsOfType<Canvas>();

		foreach(Canvas canvasController in canvasControllers){
			GameObject objectToAdd = Object.Instantiate(giftgaming.use.unity5CaptureFixObject)as GameObject;
			// Passing false keeps the prefab's local position, rotation and scale relative to the
			// canvas instead of its world placement.
			objectToAdd.transform.SetParent(canvasController.gameObject.transform, false);
		}
	}

	public void removeUnity5CaptureFix(){

		// FindObjectsOfType returns only active objects; destroying each one's GameObject removes
		// the whole instantiated prefab.
		ZCaptureFixObject[] captureFixObject = UnityEngine.Object.FindObjectsOfType<ZCaptureFixObject>();	
		foreach( ZCaptureFixObject toRetire in captureFixObject){
			if( toRetire != null){
				Destroy(toRetire.gameObject);
			}
		}
	}
}
