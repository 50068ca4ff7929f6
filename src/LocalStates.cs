/*
 * Serializable states kept on the device; sound volumes start at 1 and tutorial progress at an
 * empty string.
 */
using System;

[Serializable]
public class TurorialState
{
	public string progress = "";
}

// t: 初回起動時の ticks
[Serializable]
public class VideoAdHistory
{
	public long t;
}

[Serializable]
public class SoundSettings
{
	public float volumeBgm = 1;
	public float volumeSe = 1;
	public float volumeVoice = 1;
}
