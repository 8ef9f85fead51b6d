// Stand-in for GoKit's tween properties, written from the program's calls: position (world or local),
// scale, rotations, a position path, shake, and named float/colour properties set by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public abstract class AbstractTweenProperty
{
	protected readonly bool isRelative;

	protected AbstractTweenProperty(bool isRelative)
	{
		this.isRelative = isRelative;
	}

	/// <summary>Reads the start from the target when the tween begins; a "from" tween swaps start and end (and jumps to the start).</summary>
	internal abstract void Prepare(object target, bool isFrom);

	/// <summary>Sets the value for the eased time t (0 start, 1 end).</summary>
	internal abstract void Tick(object target, float t);
}

/// <summary>Tweens a Vector3 read and written through get/set delegates on the target.</summary>
public abstract class VectorTweenProperty : AbstractTweenProperty
{
	private readonly Vector3 _endValue;
	private Vector3 _from, _to;

	protected VectorTweenProperty(Vector3 endValue, bool isRelative) : base(isRelative)
	{
		_endValue = endValue;
	}

	protected abstract Vector3 Get(object target);
	protected abstract void Set(object target, Vector3 value);

	internal override void Prepare(object target, bool isFrom)
	{
		var current = Get(target);
		var other = isRelative ? current + _endValue : _endValue;
		_from = isFrom ? other : current;
		_to = isFrom ? current : other;
		if (isFrom) Set(target, _from);
	}

	internal override void Tick(object target, float t)
	{
		Set(target, _from + (_to - _from) * t);
	}
}

public class PositionTweenProperty : VectorTweenProperty
{
	private readonly bool _useLocalPosition;

	public PositionTweenProperty(Vector3 endValue, bool isRelative = false, bool useLocalPosition = false) : base(endValue, isRelative)
	{
		_useLocalPosition = useLocalPosition;
	}

	protected override Vector3 Get(object target) { return _useLocalPosition ? GoTargets.Transform(target).localPosition : GoTargets.Transform(target).position; }

	protected override void Set(object target, Vector3 value)
	{
		if (_useLocalPosition) GoTargets.Transform(target).localPosition = value;
		else GoTargets.Transform(target).position = value;
	}
}

public class ScaleTweenProperty : VectorTweenProperty
{
	public ScaleTweenProperty(Vector3 endValue, bool isRelative = false) : base(endValue, isRelative)
	{
	}

	protected override Vector3 Get(object target) { return GoTargets.Transform(target).localScale; }
	protected override void Set(object target, Vector3 value) { GoTargets.Transform(target).localScale = value; }
}

/// <summary>Tweens a Vector3 property of the target's Transform by name (eulerAngles, localEulerAngles).</summary>
public class TransformTweenProperty : VectorTweenProperty
{
	private readonly PropertyInfo _property;

	public TransformTweenProperty(string propertyName, Vector3 endValue, bool isRelative) : base(endValue, isRelative)
	{
		_property = typeof(Transform).GetProperty(propertyName);
	}

	protected override Vector3 Get(object target) { return (Vector3)_property.GetValue(GoTargets.Transform(target)); }
	protected override void Set(object target, Vector3 value) { _property.SetValue(GoTargets.Transform(target), value); }
}

/// <summary>Moves the target through the points of a path, at even speed along its length.</summary>
public class PositionPathTweenProperty : AbstractTweenProperty
{
	private readonly GoSpline _path;
	private Vector3 _offset;

	public PositionPathTweenProperty(GoSpline path, bool isRelative = false) : base(isRelative)
	{
		_path = path;
	}

	internal override void Prepare(object target, bool isFrom)
	{
		_offset = isRelative ? GoTargets.Transform(target).position : Vector3.zero;
	}

	internal override void Tick(object target, float t)
	{
		GoTargets.Transform(target).position = _offset + _path.PointAt(t);
	}
}

/// <summary>Shakes the target around where it stood, less as time goes on, and puts it back at the end.</summary>
public class ShakeTweenProperty : AbstractTweenProperty
{
	private readonly Vector3 _magnitude;
	private readonly GoShakeType _type;
	private readonly bool _local;
	private Vector3 _start;

	public ShakeTweenProperty(Vector3 shakeMagnitude, GoShakeType shakeType, bool useLocalProperties = false) : base(false)
	{
		_magnitude = shakeMagnitude;
		_type = shakeType;
		_local = useLocalProperties;
	}

	internal override void Prepare(object target, bool isFrom)
	{
		_start = Get(GoTargets.Transform(target));
	}

	internal override void Tick(object target, float t)
	{
		var strength = 1 - t;
		var offset = new Vector3(
			UnityEngine.Random.Range(-1f, 1f) * _magnitude.x,
			UnityEngine.Random.Range(-1f, 1f) * _magnitude.y,
			UnityEngine.Random.Range(-1f, 1f) * _magnitude.z) * strength;
		Set(GoTargets.Transform(target), t >= 1 ? _start : _start + offset);
	}

	private Vector3 Get(Transform transform)
	{
		if (_type == GoShakeType.Scale) return transform.localScale;
		if (_type == GoShakeType.Eulers) return _local ? transform.localEulerAngles : transform.eulerAngles;
		return _local ? transform.localPosition : transform.position;
	}

	private void Set(Transform transform, Vector3 value)
	{
		if (_type == GoShakeType.Scale) transform.localScale = value;
		else if (_type == GoShakeType.Eulers && _local) transform.localEulerAngles = value;
		else if (_type == GoShakeType.Eulers) transform.eulerAngles = value;
		else if (_local) transform.localPosition = value;
		else transform.position = value;
	}
}

internal static class GoTargets
{
	internal static Transform Transform(object target)
	{
		var component = target as Component;
		return component != null ? component.transform : ((GameObject)target).transform;
	}

	/// <summary>The public property or field of that name on the target's type.</summary>
	internal static MemberInfo Member(object target, string name)
	{
		var type = target.GetType();
		return (MemberInfo)type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public)
			?? type.GetField(name, BindingFlags.Instance | BindingFlags.Public)
			?? throw new ArgumentException("No property " + name + " on " + type);
	}

	internal static object GetValue(object target, MemberInfo member)
	{
		var property = member as PropertyInfo;
		return property != null ? property.GetValue(target) : ((FieldInfo)member).GetValue(target);
	}

	internal static void SetValue(object target, MemberInfo member, object value)
	{
		var property = member as PropertyInfo;
		if (property != null) property.SetValue(target, value);
		else ((FieldInfo)member).SetValue(target, value);
	}
}

/// <summary>Tweens a named float property or field of the target.</summary>
public class FloatTweenProperty : AbstractTweenProperty
{
	private readonly string _name;
	private readonly float _endValue;
	private MemberInfo _member;
	private float _from, _to;

	public FloatTweenProperty(string propertyName, float endValue, bool isRelative = false) : base(isRelative)
	{
		_name = propertyName;
		_endValue = endValue;
	}

	internal override void Prepare(object target, bool isFrom)
	{
		_member = GoTargets.Member(target, _name);
		var current = Convert.ToSingle(GoTargets.GetValue(target, _member));
		var other = isRelative ? current + _endValue : _endValue;
		_from = isFrom ? other : current;
		_to = isFrom ? current : other;
		if (isFrom) Tick(target, 0);
	}

	internal override void Tick(object target, float t)
	{
		GoTargets.SetValue(target, _member, _from + (_to - _from) * t);
	}
}

/// <summary>Tweens a named Color property or field of the target.</summary>
public class ColorTweenProperty : AbstractTweenProperty
{
	private readonly string _name;
	private readonly Color _endValue;
	private MemberInfo _member;
	private Color _from, _to;

	public ColorTweenProperty(string propertyName, Color endValue, bool isRelative = false) : base(isRelative)
	{
		_name = propertyName;
		_endValue = endValue;
	}

	internal override void Prepare(object target, bool isFrom)
	{
		_member = GoTargets.Member(target, _name);
		var current = (Color)GoTargets.GetValue(target, _member);
		var other = isRelative ? current + _endValue : _endValue;
		_from = isFrom ? other : current;
		_to = isFrom ? current : other;
		if (isFrom) Tick(target, 0);
	}

	internal override void Tick(object target, float t)
	{
		GoTargets.SetValue(target, _member, Color.LerpUnclamped(_from, _to, t));
	}
}

/// <summary>A path through points, walked at even speed.</summary>
public class GoSpline
{
	private readonly List<Vector3> _nodes;

	public GoSpline(List<Vector3> nodes)
	{
		_nodes = nodes;
	}

	internal Vector3 PointAt(float t)
	{
		if (_nodes.Count == 1) return _nodes[0];
		var total = 0f;
		for (var i = 1; i < _nodes.Count; i++) total += Vector3.Distance(_nodes[i - 1], _nodes[i]);
		var distance = Mathf.Clamp01(t) * total;
		for (var i = 1; i < _nodes.Count; i++)
		{
			var length = Vector3.Distance(_nodes[i - 1], _nodes[i]);
			if (distance <= length && length > 0) return Vector3.Lerp(_nodes[i - 1], _nodes[i], distance / length);
			distance -= length;
		}
		return _nodes[_nodes.Count - 1];
	}
}
