using UnityEngine;

public class AnimatorResetToDefaults : MonoBehaviour
{
	[SerializeField]
	private AnimationClip _defaultAnimation;

	/// <summary>
	/// Samples frame 0 of the default clip, so the object is in that pose when it is next enabled.
	/// </summary>
	private void OnDisable()
	{
		this._defaultAnimation.SampleAnimation(base.gameObject, 0f);
	}
}
