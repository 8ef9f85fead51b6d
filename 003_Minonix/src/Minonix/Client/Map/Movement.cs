/*
 * Bobs an object back and forth along a direction forever with a GoKit tween. One leg lasts
 * amplitude divided by speed, so the defaults of 0.2 and 0.1 give 2 s. PingPong looping with -1
 * iterations repeats it without end, and OnDestroy destroys the tween when the object goes away.
 */
using UnityEngine;

namespace Minonix.Client.Map
{
	[AddComponentMenu("Minonix/Map/Movement")]
	public class Movement : MonoBehaviour 
	{
		private GoTween _tween;

		[SerializeField] private GoEaseType _easeType = GoEaseType.SineInOut;

		[SerializeField] private Vector3 _direction = Vector3.up;
		
		[SerializeField] private float _speed = 0.1f;
		
		[SerializeField] private float _amplitude = 0.2f;
		
		// Use this for initialization
		private void Start () 
		{
			float time = _amplitude / _speed;
			
			var move = new PositionTweenProperty(_direction * _amplitude, true, true);
			
			var conf = new GoTweenConfig();
			conf.easeType = _easeType;
			conf.addTweenProperty(move);
			conf.loopType = GoLoopType.PingPong;
			conf.setIterations(-1);
			
			_tween = new GoTween(transform, time, conf);
			
			Go.addTween(_tween);
		}
		
		private void OnDestroy()
		{
			if (_tween != null)
			{
				_tween.destroy();
			}
		}
	}
}
