// Stands in for the Everyplay replay recorder: recording is supported once the host reports the
// recorder ready (HostReportReady raises ReadyForRecording); it starts and stops a recording, tells
// whether one is running, and plays the last one back, printing each step.
using UnityEngine;

public static class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public delegate void ThumbnailReadyAtFilePathDelegate(string filePath);

	public static event ReadyForRecordingDelegate ReadyForRecording;
	public static event ThumbnailReadyAtFilePathDelegate ThumbnailReadyAtFilePath;

	static bool ready, recording;
	static float startedAt, lastLength = -1;

	// Host: the recorder on the device has become ready (or not).
	public static void HostReportReady(bool isReady)
	{
		ready = isReady;
		if (!ready) recording = false;
		if (ReadyForRecording != null) ReadyForRecording(isReady);
	}

	public static bool IsRecordingSupported() { return ready; }

	public static bool IsRecording() { return recording; }

	public static void StartRecording()
	{
		if (!ready || recording) return;
		recording = true;
		startedAt = Time.time;
		Debug.Log("Everyplay: recording started");
	}

	public static void StopRecording()
	{
		if (!recording) return;
		recording = false;
		lastLength = Time.time - startedAt;
		Debug.Log("Everyplay: recording stopped after " + lastLength.ToString("0.0") + " s");
	}

	public static void PlayLastRecording()
	{
		if (lastLength < 0) Debug.Log("Everyplay: no recording to play");
		else Debug.Log("Everyplay: playing the last recording (" + lastLength.ToString("0.0") + " s)");
	}
}
