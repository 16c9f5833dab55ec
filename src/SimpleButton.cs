using System;
using UnityEngine;
using RenvaTra.ChainReaction;

/// <summary>
/// A button whose clicks come through its tk2dUIItem and go to onClick. A disabled button ignores
/// clicks. Show and Hide grow the button in or shrink it away after a delay.
/// </summary>
[RequireComponent(typeof(tk2dUIItem))]
public class SimpleButton : MonoBehaviour
{
	private const float SCALE_TIME = 0.15f;

	public Action<SimpleButton> onClick;
	public bool isEnabled = true;

	private Vector3 _defaultScale = Vector3.one;
	private ChainReaction _chain = new ChainReaction();

	protected virtual void Awake()
	{
		_defaultScale = transform.localScale;
		GetComponent<tk2dUIItem>().OnClick += OnClickItem;
	}

	private void OnClickItem()
	{
		if (isEnabled && onClick != null)
		{
			onClick(this);
		}
	}

	/// <summary>
	/// Back to the resting look: full size, with nothing pending.
	/// </summary>
	public void Reset()
	{
		_chain.Clear();
		transform.localScale = _defaultScale;
	}

	public void Show(float pDelay)
	{
		_chain.Clear();
		gameObject.SetActive(true);
		transform.localScale = Vector3.zero;
		_chain.AddDelay(pDelay);
		_chain.Add(new ChainReactionLerpEvent<Vector3>(Vector3.zero, _defaultScale, SCALE_TIME, Vector3.Lerp, (pValue) => transform.localScale = pValue));
	}

	public void Hide(float pDelay)
	{
		_chain.Clear();
		_chain.AddDelay(pDelay);
		_chain.Add(new ChainReactionLerpEvent<Vector3>(transform.localScale, Vector3.zero, SCALE_TIME, Vector3.Lerp, (pValue) => transform.localScale = pValue));
		_chain.AddAction(() => gameObject.SetActive(false));
	}

	protected virtual void Update()
	{
		_chain.Update();
	}
}
