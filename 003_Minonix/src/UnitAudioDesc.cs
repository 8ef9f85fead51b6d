using UnityEngine;

/// <summary>
/// One unit sound set in the inspector: the clip, the delay before it plays and its volume.
/// </summary>
[System.Serializable]
public class UnitAudioDesc
{
	[SerializeField]
	private AudioClip _audioClip;

	[SerializeField]
	private float _delay;

	[SerializeField]
	private float _volume = 1f;

	public AudioClip AudioClip
	{
		get { return _audioClip; }
	}

	public float Delay
	{
		get { return _delay; }
	}

	public float Volume
	{
		get { return _volume; }
	}
}
