// Stand-in for GoKit, written from the program's calls: Go.to / Go.from / addTween, tweens of
// transform properties (and the transform.scaleTo shortcut) and of named float/colour properties (by reflection), ease types, delay,
// iterations with ping-pong, chains and flows, completion callbacks. The Go behaviour runs the tweens
// each frame with Time.deltaTime.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GoEaseType
{
	Linear,
	SineIn,
	SineOut,
	SineInOut,
	QuadOut,
	CubicOut,
	QuartOut,
	ExpoIn,
	ExpoOut,
	ElasticInOut,
	BackIn,
	BackOut,
	BackInOut
}

public enum GoLoopType
{
	RestartFromBeginning,
	PingPong
}

public enum GoDuplicatePropertyRuleType
{
	None,
	RemoveRunningProperty,
	DontAddCurrentProperty
}

public enum GoLogLevel
{
	None,
	Info,
	Warn,
	Error
}

public enum GoShakeType
{
	Position,
	Scale,
	Eulers
}

/// <summary>Runs the tweens: one instance, made when the first tween starts, kept across scene loads.</summary>
public class Go : MonoBehaviour
{
	private static readonly List<AbstractGoTween> Tweens = new List<AbstractGoTween>();

	public static Go instance { get; private set; }
	public static GoEaseType defaultEaseType = GoEaseType.Linear;
	public static GoDuplicatePropertyRuleType duplicatePropertyRule = GoDuplicatePropertyRuleType.None;
	public static GoLogLevel logLevel = GoLogLevel.Warn;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		var tween = new GoTween(target, duration, config);
		addTween(tween);
		return tween;
	}

	/// <summary>Runs from the config's values back to the target's current ones.</summary>
	public static GoTween from(object target, float duration, GoTweenConfig config)
	{
		config.isFrom = true;
		return to(target, duration, config);
	}

	public static void addTween(AbstractGoTween tween)
	{
		if (instance == null)
		{
			var go = new GameObject("GoKit");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<Go>();
		}
		if (!Tweens.Contains(tween))
		{
			Tweens.Add(tween);
		}
		tween.playing = true;
	}

	internal static void removeTween(AbstractGoTween tween)
	{
		Tweens.Remove(tween);
	}

	public static List<GoTween> tweensWithTarget(object target, bool traverseCollections = false)
	{
		return Tweens.OfType<GoTween>().Where(t => t.target == target).ToList();
	}

	public static void killAllTweensWithTarget(object target)
	{
		foreach (var tween in tweensWithTarget(target))
		{
			tween.destroy();
		}
	}

	private void Update()
	{
		foreach (var tween in Tweens.ToArray())
		{
			if (tween.playing && Tweens.Contains(tween) && tween.Advance(Time.deltaTime))
			{
				Tweens.Remove(tween);
				tween.Finish();
			}
		}
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	internal static float Ease(GoEaseType type, float t)
	{
		const float back = 1.70158f;
		switch (type)
		{
			case GoEaseType.SineIn: return 1 - Mathf.Cos(t * Mathf.PI / 2);
			case GoEaseType.SineOut: return Mathf.Sin(t * Mathf.PI / 2);
			case GoEaseType.SineInOut: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
			case GoEaseType.QuadOut: return 1 - (1 - t) * (1 - t);
			case GoEaseType.CubicOut: return 1 - Mathf.Pow(1 - t, 3);
			case GoEaseType.QuartOut: return 1 - Mathf.Pow(1 - t, 4);
			case GoEaseType.ExpoIn: return t <= 0 ? 0 : Mathf.Pow(2, 10 * t - 10);
			case GoEaseType.ExpoOut: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
			case GoEaseType.ElasticInOut:
				if (t <= 0 || t >= 1) return t;
				var c = 2 * Mathf.PI / 4.5f;
				return t < 0.5f
					? -(Mathf.Pow(2, 20 * t - 10) * Mathf.Sin((20 * t - 11.125f) * c)) / 2
					: Mathf.Pow(2, -20 * t + 10) * Mathf.Sin((20 * t - 11.125f) * c) / 2 + 1;
			case GoEaseType.BackIn: return t * t * ((back + 1) * t - back);
			case GoEaseType.BackOut: return 1 + (t - 1) * (t - 1) * ((back + 1) * (t - 1) + back);
			case GoEaseType.BackInOut:
				var s = back * 1.525f;
				return t < 0.5f
					? 2 * t * 2 * t * ((s + 1) * 2 * t - s) / 2
					: ((2 * t - 2) * (2 * t - 2) * ((s + 1) * (2 * t - 2) + s) + 2) / 2;
			default: return t;
		}
	}
}

/// <summary>Shortcuts on a transform that start a tween at once.</summary>
public static class GoKitTweenExtensions
{
	public static GoTween scaleTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
	{
		return Go.to(self, duration, new GoTweenConfig().scale(endValue, isRelative));
	}
}

/// <summary>The settings of a tween: its properties, ease, delay, iterations and callbacks.</summary>
public class GoTweenConfig
{
	internal readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();
	internal bool isFrom;

	public float delay;
	public int iterations = 1;
	public GoLoopType loopType;
	public GoEaseType easeType = Go.defaultEaseType;
	public Action<AbstractGoTween> onCompleteHandler;
	internal Action<AbstractGoTween> onUpdateHandler;

	public GoTweenConfig position(Vector3 endValue, bool isRelative = false) { return addTweenProperty(new PositionTweenProperty(endValue, isRelative)); }
	public GoTweenConfig localPosition(Vector3 endValue, bool isRelativeTo = false) { return addTweenProperty(new PositionTweenProperty(endValue, isRelativeTo, true)); }
	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return addTweenProperty(new ScaleTweenProperty(endValue, isRelative)); }
	public GoTweenConfig scale(float endValue, bool isRelative = false) { return scale(new Vector3(endValue, endValue, endValue), isRelative); }
	public GoTweenConfig eulerAngles(Vector3 endValue, bool isRelative = false) { return addTweenProperty(new TransformTweenProperty("eulerAngles", endValue, isRelative)); }
	public GoTweenConfig localRotation(Vector3 endValue, bool isRelative = false) { return addTweenProperty(new TransformTweenProperty("localEulerAngles", endValue, isRelative)); }
	public GoTweenConfig rotation(Vector3 endValue, bool isRelative = false) { return eulerAngles(endValue, isRelative); }
	public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false) { return addTweenProperty(new ColorTweenProperty(propertyName, endValue, isRelative)); }
	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false) { return addTweenProperty(new FloatTweenProperty(propertyName, endValue, isRelative)); }
	public GoTweenConfig positionPath(GoSpline path, bool isRelative = false) { return addTweenProperty(new PositionPathTweenProperty(path, isRelative)); }

	public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position, int frameMod = 1, bool useLocalProperties = false)
	{
		return addTweenProperty(new ShakeTweenProperty(shakeMagnitude, shakeType, useLocalProperties));
	}

	public GoTweenConfig addTweenProperty(AbstractTweenProperty tweenProp)
	{
		properties.Add(tweenProp);
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType) { this.easeType = easeType; return this; }
	public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }

	/// <summary>-1 repeats for ever.</summary>
	public GoTweenConfig setIterations(int iterations, GoLoopType loopType = GoLoopType.RestartFromBeginning)
	{
		this.iterations = iterations;
		this.loopType = loopType;
		return this;
	}

	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete) { onCompleteHandler += onComplete; return this; }
	public GoTweenConfig onUpdate(Action<AbstractGoTween> onUpdate) { onUpdateHandler += onUpdate; return this; }
}

public abstract class AbstractGoTween
{
	private Action<AbstractGoTween> _onComplete;
	internal bool playing;

	public bool isComplete { get; private set; }

	/// <summary>Moves time on by dt; true when the tween has run to its end.</summary>
	internal abstract bool Advance(float dt);

	/// <summary>Puts the properties at their end.</summary>
	internal abstract void JumpToEnd();

	internal virtual void Finish()
	{
		isComplete = true;
		playing = false;
		if (_onComplete != null) _onComplete(this);
	}

	public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
	{
		_onComplete += onComplete;
	}

	public void play()
	{
		Go.addTween(this);
	}

	public void pause()
	{
		playing = false;
	}

	/// <summary>Jumps to the end and runs the completion callbacks.</summary>
	public void complete()
	{
		if (isComplete) return;
		Go.removeTween(this);
		JumpToEnd();
		Finish();
	}

	/// <summary>Stops the tween where it is, with no callbacks.</summary>
	public void destroy()
	{
		Go.removeTween(this);
		playing = false;
	}
}

public class GoTween : AbstractGoTween
{
	private readonly GoTweenConfig _config;
	private float _elapsed;
	private int _iteration;
	private bool _prepared;

	public object target { get; private set; }
	public float duration { get; private set; }

	public GoTween(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null)
	{
		this.target = target;
		this.duration = duration;
		_config = config;
		if (onComplete != null) setOnCompleteHandler(onComplete);
	}

	private bool TargetGone
	{
		get { var o = target as UnityEngine.Object; return ReferenceEquals(target, null) || (!ReferenceEquals(o, null) && o == null); }
	}

	internal override bool Advance(float dt)
	{
		if (TargetGone)
		{
			Go.removeTween(this);
			return false;
		}
		_elapsed += dt;
		if (_elapsed < _config.delay) return false;
		if (!_prepared)
		{
			_prepared = true;
			foreach (var property in _config.properties) property.Prepare(target, _config.isFrom);
		}
		var time = _elapsed - _config.delay;
		while (duration > 0 && time >= duration && (_config.iterations < 0 || _iteration + 1 < _config.iterations))
		{
			time -= duration;
			_elapsed -= duration;
			_iteration++;
		}
		if (duration <= 0 || (time >= duration && _config.iterations >= 0))
		{
			JumpToEnd();
			return true;
		}
		Apply(time / duration);
		if (_config.onUpdateHandler != null) _config.onUpdateHandler(this);
		return false;
	}

	private void Apply(float t)
	{
		if (_config.loopType == GoLoopType.PingPong && _iteration % 2 == 1) t = 1 - t;
		var eased = Go.Ease(_config.easeType, t);
		foreach (var property in _config.properties) property.Tick(target, eased);
	}

	internal override void JumpToEnd()
	{
		if (TargetGone) return;
		if (!_prepared)
		{
			_prepared = true;
			foreach (var property in _config.properties) property.Prepare(target, _config.isFrom);
		}
		var last = _config.iterations < 0 ? _iteration : Math.Max(_config.iterations - 1, 0);
		var t = _config.loopType == GoLoopType.PingPong && last % 2 == 1 ? 0f : 1f;
		foreach (var property in _config.properties) property.Tick(target, t);
		// The last frame's update, before the completion callbacks.
		if (_config.onUpdateHandler != null) _config.onUpdateHandler(this);
	}

	internal override void Finish()
	{
		base.Finish();
		if (_config.onCompleteHandler != null) _config.onCompleteHandler(this);
	}

	/// <summary>Puts the properties back at their start and the clock at zero.</summary>
	public void rewind()
	{
		_elapsed = 0;
		_iteration = 0;
		if (_prepared && !TargetGone)
		{
			foreach (var property in _config.properties) property.Tick(target, 0);
		}
	}
}

/// <summary>Runs its tweens one after another.</summary>
public class GoTweenChain : AbstractGoTween
{
	private readonly List<AbstractGoTween> _items = new List<AbstractGoTween>();
	private int _current;

	public GoTweenChain append(AbstractGoTween tween)
	{
		_items.Add(tween);
		return this;
	}

	internal override bool Advance(float dt)
	{
		while (_current < _items.Count)
		{
			if (!_items[_current].Advance(dt)) return false;
			_items[_current++].Finish();
			dt = 0;
		}
		return true;
	}

	internal override void JumpToEnd()
	{
		for (; _current < _items.Count; _current++)
		{
			_items[_current].JumpToEnd();
			_items[_current].Finish();
		}
	}
}

/// <summary>Runs its tweens side by side, each from its own start time.</summary>
public class GoTweenFlow : AbstractGoTween
{
	private readonly List<KeyValuePair<float, AbstractGoTween>> _items = new List<KeyValuePair<float, AbstractGoTween>>();
	private readonly HashSet<AbstractGoTween> _done = new HashSet<AbstractGoTween>();
	private float _elapsed;

	public GoTweenFlow insert(float startTime, AbstractGoTween tween)
	{
		_items.Add(new KeyValuePair<float, AbstractGoTween>(startTime, tween));
		return this;
	}

	internal override bool Advance(float dt)
	{
		var before = _elapsed;
		_elapsed += dt;
		foreach (var item in _items)
		{
			if (_done.Contains(item.Value) || item.Key > _elapsed) continue;
			if (item.Value.Advance(_elapsed - Math.Max(before, item.Key)))
			{
				_done.Add(item.Value);
				item.Value.Finish();
			}
		}
		return _done.Count == _items.Count;
	}

	internal override void JumpToEnd()
	{
		foreach (var item in _items.OrderBy(i => i.Key))
		{
			if (_done.Add(item.Value))
			{
				item.Value.JumpToEnd();
				item.Value.Finish();
			}
		}
	}
}
