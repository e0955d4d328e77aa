/*
 * Tracks Everyplay recording state in static fields: readiness and the thumbnail path come from
 * Everyplay events, and the replay button plays the last recording. RecordingSwitch only stores
 * the flag and does not start or stop recording itself.
 */
using UnityEngine;

public class EveryplayHandler : MonoBehaviour {
	
	private static bool isReady;
	public static bool IsReady {
		get { return isReady; }
	}

	private static bool isRecording;

	public static bool IsRecording {
		get { return isRecording; }
	}

	private static string thumbnailPath;

	public static string ThumbnailPath {
		get { return thumbnailPath; }
	}

	void Awake() {
		Everyplay.ReadyForRecording += HandleEveryplayIsReady;
		Everyplay.ThumbnailReadyAtFilePath += HandleThumbnailPath;
		NewGUI.e_replayButton += PlayLastRecording;
		isRecording = false;
	}

	/// <summary>
	/// Removes the same handlers so the static events keep no reference to a destroyed object.
	/// </summary>
	void OnDestroy() {
		Everyplay.ReadyForRecording -= HandleEveryplayIsReady;
		Everyplay.ThumbnailReadyAtFilePath -= HandleThumbnailPath;
		NewGUI.e_replayButton -= PlayLastRecording;
	}

	void HandleEveryplayIsReady(bool ready) {
		isReady = ready;
	}

	void HandleThumbnailPath(string path) {
		thumbnailPath = path;
	}

	public void PlayLastRecording() {
		Everyplay.PlayLastRecording();
	}

	public void RecordingSwitch(bool on){
		isRecording = on;
	}
}
