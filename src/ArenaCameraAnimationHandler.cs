using UnityEngine;

/// <summary>
/// Runs the arena camera's clips on its Animation. Play and ImmidiateTransition use the clip as it
/// is; AnimateToClipEnd carries the camera from where it is now to the clip's last pose.
/// </summary>
public class ArenaCameraAnimationHandler
{
	private Animation _animation;

	private bool _toEnd;
	private float _length;
	private Vector3 _fromPosition;
	private Quaternion _fromRotation;
	private Vector3 _toPosition;
	private Quaternion _toRotation;
	private float _time;

	public ArenaCameraAnimationHandler(Animation pAnimation, Camera pCamera)
	{
		_animation = pAnimation;
	}

	public bool isPlaying
	{
		get { return _animation.isPlaying || _toEnd; }
	}

	public void Play(string pClip)
	{
		_toEnd = false;
		_animation.Play(pClip);
	}

	/// <summary>
	/// Reads the clip's last pose by sampling it, then puts the camera back where it was to move
	/// from there.
	/// </summary>
	public void AnimateToClipEnd(string pClip)
	{
		_animation.Stop();
		Transform target = _animation.transform;
		_fromPosition = target.position;
		_fromRotation = target.rotation;
		_length = SampleEnd(pClip);
		_toPosition = target.position;
		_toRotation = target.rotation;
		target.position = _fromPosition;
		target.rotation = _fromRotation;
		_time = 0;
		_toEnd = true;
	}

	public void ImmidiateTransition(string pClip)
	{
		_toEnd = false;
		_animation.Stop();
		SampleEnd(pClip);
	}

	/// <summary>
	/// Puts the camera in the clip's last pose and returns the clip's length.
	/// </summary>
	private float SampleEnd(string pClip)
	{
		AnimationState state = _animation[pClip];
		state.enabled = true;
		state.weight = 1f;
		state.time = state.length;
		_animation.Sample();
		state.enabled = false;
		return state.length;
	}

	/// <summary>
	/// Advances a move to a clip's end; the clip's own time runs in the Animation.
	/// </summary>
	public void Update()
	{
		if (!_toEnd)
			return;

		_time += Time.deltaTime;
		float t = _length <= 0 ? 1f : Mathf.Clamp01(_time / _length);
		Transform target = _animation.transform;
		target.position = Vector3.Lerp(_fromPosition, _toPosition, t);
		target.rotation = Quaternion.Lerp(_fromRotation, _toRotation, t);
		if (t >= 1f)
		{
			_toEnd = false;
		}
	}
}
