/*
 * Empty marker component; removeUnity5CaptureFix in giftgamingInit finds the objects carrying it
 * and destroys them.
 */
using UnityEngine;

public class ZCaptureFixObject : MonoBehaviour {
}
