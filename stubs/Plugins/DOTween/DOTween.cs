// Stand-in for DOTween, written from the program's calls: DOTween.To / ToAlpha / Sequence / Kill,
// the DOMove/DOLocalMove/DOLocalMoveY/DOScale/DOFade/DOFillAmount shortcuts, ease, pause/play, kill, completion
// callbacks. A runner behaviour made on demand moves the tweens each frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>Unset (the default of a serialized field) eases like OutQuad.</summary>
	public enum Ease
	{
		Unset,
		Linear,
		OutExpo
	}

	public abstract class Tween
	{
		internal object target;
		internal TweenCallback onComplete;
		internal TweenCallback onKill;
		internal Ease ease;
		internal bool autoKill = true;
		internal bool playing = true;
		internal bool isComplete;
		internal bool inSequence;

		internal abstract float Duration { get; }

		/// <summary>Moves time on by dt; true when the tween has reached its end.</summary>
		internal abstract bool Advance(float dt);

		internal void Complete()
		{
			isComplete = true;
			if (onComplete != null) onComplete();
		}

		internal static float Eased(Ease ease, float t)
		{
			if (ease == Ease.Linear) return t;
			if (ease == Ease.OutExpo) return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
			return 1 - (1 - t) * (1 - t);
		}
	}

	public class Tweener : Tween
	{
		private readonly float _duration;
		private readonly Func<object, Action<float>> _begin;
		private object _endValue;
		private Action<float> _apply;
		private float _elapsed;

		/// <summary>begin reads the start value when the tween starts and gives back the setter for an eased time.</summary>
		internal Tweener(object target, float duration, object endValue, Func<object, Action<float>> begin)
		{
			this.target = target;
			_duration = duration;
			_endValue = endValue;
			_begin = begin;
			DOTween.Add(this);
		}

		internal override float Duration { get { return _duration; } }

		internal override bool Advance(float dt)
		{
			if (_apply == null) _apply = _begin(_endValue);
			_elapsed += dt;
			var t = _duration <= 0 ? 1 : Mathf.Clamp01(_elapsed / _duration);
			_apply(t >= 1 ? 1 : Eased(ease, t));
			return t >= 1;
		}

		/// <summary>Gives the tween a new end; with snapStartValue it starts again from the current value.</summary>
		public Tweener ChangeEndValue(object newEndValue, bool snapStartValue)
		{
			_endValue = newEndValue;
			if (snapStartValue)
			{
				_apply = null;
				_elapsed = 0;
				isComplete = false;
			}
			return this;
		}
	}

	public class Sequence : Tween
	{
		private readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();
		private readonly HashSet<Tween> _done = new HashSet<Tween>();
		private float _lastStart;
		private float _elapsed;

		internal Sequence()
		{
			DOTween.Add(this);
		}

		internal override float Duration
		{
			get
			{
				var end = 0f;
				foreach (var item in _items) end = Math.Max(end, item.Key + item.Value.Duration);
				return end;
			}
		}

		public Sequence Insert(float atPosition, Tween t)
		{
			t.inSequence = true;
			_items.Add(new KeyValuePair<float, Tween>(atPosition, t));
			return this;
		}

		public Sequence Append(Tween t)
		{
			_lastStart = Duration;
			return Insert(_lastStart, t);
		}

		/// <summary>Starts with the tween added last.</summary>
		public Sequence Join(Tween t)
		{
			return Insert(_lastStart, t);
		}

		internal override bool Advance(float dt)
		{
			var before = _elapsed;
			_elapsed += dt;
			foreach (var item in _items.ToArray())
			{
				if (_done.Contains(item.Value) || item.Key > _elapsed) continue;
				if (item.Value.Advance(_elapsed - Math.Max(before, item.Key)))
				{
					_done.Add(item.Value);
					item.Value.Complete();
				}
			}
			return _done.Count == _items.Count;
		}
	}

	public static class DOTween
	{
		private static readonly List<Tween> Tweens = new List<Tween>();
		private static Runner _runner;

		private class Runner : MonoBehaviour
		{
			private void Update()
			{
				foreach (var tween in Tweens.ToArray())
				{
					if (!tween.playing || tween.inSequence || tween.isComplete || !Tweens.Contains(tween)) continue;
					var target = tween.target as UnityEngine.Object;
					if (!ReferenceEquals(target, null) && target == null)
					{
						Tweens.Remove(tween);
						continue;
					}
					if (tween.Advance(Time.deltaTime))
					{
						tween.Complete();
						if (tween.autoKill) Remove(tween);
					}
				}
			}
		}

		internal static void Add(Tween tween)
		{
			if (_runner == null)
			{
				var go = new GameObject("DOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_runner = go.AddComponent<Runner>();
			}
			Tweens.Add(tween);
		}

		/// <summary>Kills the tween: it stops where it is and its OnKill callback runs.</summary>
		internal static void Remove(Tween tween)
		{
			if (Tweens.Remove(tween) && tween.onKill != null) tween.onKill();
		}

		internal static bool IsActive(Tween tween)
		{
			return Tweens.Contains(tween);
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new Tweener(setter.Target, duration, endValue, end =>
			{
				var from = getter();
				return t => setter(from + ((float)end - from) * t);
			});
		}

		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return new Tweener(setter.Target, duration, endValue, end =>
			{
				var from = getter();
				return t =>
				{
					var c = getter();
					c.a = from.a + ((float)end - from.a) * t;
					setter(c);
				};
			});
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		/// <summary>Stops the tweens of that target where they are, with no callbacks; answers how many.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			var killed = Tweens.FindAll(t => Equals(t.target, targetOrId));
			killed.ForEach(Remove);
			return killed.Count;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
	}

	public static class TweenExtensions
	{
		public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
		public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
		public static void Kill(this Tween t, bool complete = false) { DOTween.Remove(t); }
		public static bool IsPlaying(this Tween t) { return t.playing && !t.isComplete && DOTween.IsActive(t); }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, endValue, end =>
			{
				var from = target.position;
				return t => target.position = Vector3.LerpUnclamped(from, (Vector3)end, t);
			});
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, endValue, end =>
			{
				var from = target.localPosition;
				return t => target.localPosition = Vector3.LerpUnclamped(from, (Vector3)end, t);
			});
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, endValue, end =>
			{
				var from = target.localPosition.y;
				return t =>
				{
					var p = target.localPosition;
					p.y = from + ((float)end - from) * t;
					target.localPosition = p;
				};
			});
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, endValue, end =>
			{
				var from = target.localScale;
				return t => target.localScale = Vector3.LerpUnclamped(from, (Vector3)end, t);
			});
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return new Tweener(target, duration, endValue, end =>
			{
				var from = target.alpha;
				return t => target.alpha = from + ((float)end - from) * t;
			});
		}

		public static Tweener DOFillAmount(this UnityEngine.UI.Image target, float endValue, float duration)
		{
			return new Tweener(target, duration, endValue, end =>
			{
				var from = target.fillAmount;
				return t => target.fillAmount = from + ((float)end - from) * t;
			});
		}
	}
}
