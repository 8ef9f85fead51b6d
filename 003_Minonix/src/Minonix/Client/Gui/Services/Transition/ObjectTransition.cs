/*
 * Describes one serializable animation step on a single target, chosen by Type: move, scale,
 * sprite fade or text fade. SetInitParams puts the target in its start state, and IsHaveTarget
 * reports whether the reference that Type needs is set. Play kills tweens already running on that
 * target and starts a Go tween to the end state. It returns the tween so a caller can attach a
 * completion handler.
 */
using Assets.Scripts.Gui.Services.Transitions;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Services.Transition
{
	[Serializable]
	public class ObjectTransition
	{
		public Transform ObjectTransform;
		public tk2dBaseSprite SpriteForFade;
		public Text TextForFade;
		public AnimationType Type;
		public float Delay = 0;
		public float Duration = 1f;
		public GoEaseType Transition;
		public float AlphaFrom;
		public Vector2 PositioFrom = Vector2.one;
		public Vector2 PositionTo = Vector2.one;
		public Vector3 ScaleFrom = Vector2.one;
		public Vector3 ScaleTo = Vector2.one;
		public float Alpha = 1;
		public bool Fold;
		public Directions DirectionsType;
		public bool FromScreenBorder;
		public bool ToScreenBorder;

		public void Start()
		{
			SetInitParams();
		}

		public void SetInitParams()
		{
			switch (Type)
			{
				case AnimationType.Move:
					// InitMovePosition may first replace PositioFrom or PositionTo with a
					// screen-border offset.
					InitMovePosition();
					ObjectTransform.localPosition = GetPosition(PositioFrom);
					break;
				case AnimationType.Scale:
					ObjectTransform.localScale = ScaleFrom;
					break;
				case AnimationType.Fade:
					SpriteForFade.color = new Color(SpriteForFade.color.r, SpriteForFade.color.g, SpriteForFade.color.b, AlphaFrom);
					break;

				case AnimationType.FadeText:
					TextForFade.color = new Color(TextForFade.color.r, TextForFade.color.g, TextForFade.color.b, AlphaFrom);
					break;
			}
		}

		public bool IsHaveTarget()
		{
			switch (Type)
			{
				case AnimationType.Fade:
					return (SpriteForFade != null);
				case AnimationType.FadeText:
					return (TextForFade != null);
				case AnimationType.Move:
				case AnimationType.Scale:
					return (ObjectTransform != null);
				default:
					// Any type not listed counts as having a target.
					return true;
			}
		}

		public GoTween Play()
		{
			switch (Type)
			{
				case AnimationType.Move:
					Go.killAllTweensWithTarget(ObjectTransform);
					// Only x and y come from PositionTo, and z is kept. Unlike the start position,
					// zero here is a literal coordinate, so PositionTo (0, 10) moves x to 0.
					return Go.to(ObjectTransform,
								Duration, new GoTweenConfig().localPosition(new Vector3(PositionTo.x, PositionTo.y, ObjectTransform.localPosition.z))
								.setEaseType(Transition));
				case AnimationType.Scale:
					Go.killAllTweensWithTarget(ObjectTransform);
					return Go.to(ObjectTransform,
								Duration, new GoTweenConfig().scale(ScaleTo)
								.setEaseType(Transition));

				case AnimationType.Fade:
					Go.killAllTweensWithTarget(SpriteForFade);
					// Fades keep the current RGB and tween only alpha, to Alpha. No ease type is
					// set for them.
					return Go.to(SpriteForFade, Duration,
						new GoTweenConfig().colorProp("color", new Color(SpriteForFade.color.r, SpriteForFade.color.g, SpriteForFade.color.b, Alpha))
						);

				case AnimationType.FadeText:
					Go.killAllTweensWithTarget(TextForFade);
					return Go.to(TextForFade, Duration,
						new GoTweenConfig().colorProp("color", new Color(TextForFade.color.r, TextForFade.color.g, TextForFade.color.b, Alpha))
						);
			}
			// Any other Type starts no tween.
			return null;
		}

		private Vector3 GetPosition(Vector2 pos)
		{
			float x, y, z;
			// Zero means "keep the current local position", e.g. PositioFrom (0, 5) keeps x and
			// sets y to 5.
			x = pos.x == 0 ? ObjectTransform.localPosition.x : pos.x;
			y = pos.y == 0 ? ObjectTransform.localPosition.y : pos.y;
			z = ObjectTransform.localPosition.z;

			return new Vector3(x, y, z);
		}

		private void InitMovePosition()
		{
			// Border offsets are the screen size divided by 100 with integer division. A 1920x1080
			// screen gives 19 and 10, so Top sets PositioFrom to (0, 10).
			int xScreenPoints = Screen.width / 100;
			int yScreenPoints = Screen.height / 100;

			if (FromScreenBorder)
			{
				switch (DirectionsType)
				{
					case Directions.Top:
						PositioFrom = new Vector2(0, yScreenPoints);
						break;
					case Directions.Bottom:
						PositioFrom = new Vector2(0, -1 * yScreenPoints);
						break;
					case Directions.Left:
						PositioFrom = new Vector2(-1 * xScreenPoints, 0);
						break;
					case Directions.Right:
						PositioFrom = new Vector2(xScreenPoints, 0);
						break;
				}
			}

			else if (ToScreenBorder)
			{
				// ToScreenBorder is read only when FromScreenBorder is false, so when both are set
				// only the start position changes.
				switch (DirectionsType)
				{
					case Directions.Top:
						PositionTo = new Vector2(0, yScreenPoints);
						break;
					case Directions.Bottom:
						PositionTo = new Vector2(0, -1 * yScreenPoints);
						break;
					case Directions.Left:
						PositionTo = new Vector2(-1 * xScreenPoints, 0);
						break;
					case Directions.Right:
						PositionTo = new Vector2(xScreenPoints, 0);
						break;
				}
			}
		}
	}
}
