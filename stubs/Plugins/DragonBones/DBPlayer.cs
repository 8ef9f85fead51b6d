// Stand-in for the DragonBones Unity player, written from the program's calls: a player behaviour
// holding its asset, the animation asked for, play/pause/stop state and colour; the asset lists its
// animations by name. Frames run for the animation's length over frame time; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum DBAnimationType
{
	Once,
	Loop,
	OnceAndDisable
}

public class DBAnimation
{
	public string Name;
	/// <summary>Length in frames.</summary>
	public float Duration;
}

public class DBBone
{
	public string Name;
	public Vector3 Position;
}

public class DBArmature
{
	private readonly DBAsset _asset;

	internal DBArmature(DBAsset asset)
	{
		_asset = asset;
	}

	public string[] AnimationNames
	{
		get { return _asset == null ? new string[0] : _asset.Animations.ConvertAll(a => a.Name).ToArray(); }
	}

	public DBAnimation GetAnimation(string name)
	{
		return _asset == null ? null : _asset.Animations.Find(a => a.Name == name);
	}

	public DBBone GetBone(string name)
	{
		return null;
	}
}

public class DBAsset : ScriptableObject
{
	public float FrameRate = 24;
	public List<DBAnimation> Animations = new List<DBAnimation>();

	/// <summary>Re-binds the asset's shader after loading; nothing is drawn here.</summary>
	public void RefreshShader()
	{
	}
}

public class DBPlayer : MonoBehaviour
{
	private float _timeLeft;
	private DBAnimationType _type;
	private bool _paused;

	public DBAsset Asset { get; set; }
	public Color Color { get; set; } = Color.white;
	public string AnimationName { get; private set; }
	public bool IsPlaying { get; private set; }

	/// <summary>Raised with the event names of the playing animation; the stand-in assets carry none.</summary>
	public event Action<DBPlayer, string> AnimationEvent;

	public DBArmature Armature
	{
		get { return new DBArmature(Asset); }
	}

	public void Play(string animationName)
	{
		Begin(animationName, DBAnimationType.Once);
	}

	/// <summary>Plays the asset's first animation.</summary>
	public void Play(DBAnimationType type = DBAnimationType.Loop)
	{
		Begin(Asset != null && Asset.Animations.Count > 0 ? Asset.Animations[0].Name : null, type);
	}

	public bool IsAnimationPlaying(string animationName)
	{
		return IsPlaying && AnimationName == animationName;
	}

	public void Pause() { _paused = true; }
	public void Resume() { _paused = false; }

	public void Stop()
	{
		IsPlaying = false;
	}

	private void Begin(string animationName, DBAnimationType type)
	{
		AnimationName = animationName;
		_type = type;
		_paused = false;
		var animation = Armature.GetAnimation(animationName);
		_timeLeft = animation == null || Asset.FrameRate <= 0 ? 0 : animation.Duration / Asset.FrameRate;
		IsPlaying = true;
	}

	private void Update()
	{
		if (!IsPlaying || _paused || _type == DBAnimationType.Loop) return;
		_timeLeft -= Time.deltaTime;
		if (_timeLeft > 0) return;
		IsPlaying = false;
		if (_type == DBAnimationType.OnceAndDisable) gameObject.SetActive(false);
	}
}
