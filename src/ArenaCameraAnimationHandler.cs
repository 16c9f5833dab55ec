using UnityEngine;

/// <summary>
/// Runs the arena camera's clips on its Animation. Play and ImmidiateTransition use the clip as it
/// is; AnimateToClipEnd carries the camera from where it is now to the clip's last pose.
/// </summary>
public class ArenaCameraAnimationHandler
{
	private Animation _animation;
	private Camera _camera;

	private AnimationClip _toEnd;
	private Vector3 _fromPosition;
	private Vector3 _fromRotation;
	private float _time;

	public ArenaCameraAnimationHandler(Animation pAnimation, Camera pCamera)
	{
		_animation = pAnimation;
		_camera = pCamera;
	}

	public bool isPlaying
	{
		get { return _animation.isPlaying || _toEnd != null; }
	}

	public void Play(string pClip)
	{
		_toEnd = null;
		_animation.Play(pClip);
	}

	public void AnimateToClipEnd(string pClip)
	{
		_animation.Stop();
		_toEnd = _animation.GetClip(pClip);
		_fromPosition = _animation.transform.position;
		_fromRotation = _animation.transform.eulerAngles;
		_time = 0;
	}

	public void ImmidiateTransition(string pClip)
	{
		_toEnd = null;
		_animation.Stop();
		AnimationClip clip = _animation.GetClip(pClip);
		_animation.Sample(pClip, clip.length);
	}

	/// <summary>
	/// Advances a move to a clip's end; the clip's own time runs in the Animation.
	/// </summary>
	public void Update()
	{
		if (_toEnd == null)
			return;

		_time += Time.deltaTime;
		float t = _toEnd.length <= 0 ? 1f : Mathf.Clamp01(_time / _toEnd.length);
		Transform target = _animation.transform;
		target.position = Vector3.Lerp(_fromPosition, _toEnd.position, t);
		target.eulerAngles = Vector3.Lerp(_fromRotation, _toEnd.rotation, t);
		if (t >= 1f)
		{
			_toEnd = null;
		}
	}
}
