// Stand-in for NGUI: sprites that keep their name and alpha, and tweens that move a value from where it is
// to where it is sent, after their delay, then call what was added to be called on finishing.
using System.Collections.Generic;
using UnityEngine;

public class UISprite : Component
{
	public string spriteName;
	public float alpha = 1f;
}

public class EventDelegate
{
	public delegate void Callback();
}

public class UITweener : MonoBehaviour
{
	public float delay;
	public float duration;
	private float time;
	private List<EventDelegate.Callback> onFinished = new List<EventDelegate.Callback>();

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if(!tween) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.time = 0f;
		tween.onFinished.Clear();
		tween.enabled = true;
		return tween;
	}

	public void AddOnFinished(EventDelegate.Callback callback)
	{
		onFinished.Add(callback);
	}

	void Update()
	{
		time += Time.deltaTime;
		float f = Mathf.Clamp((time - delay) / duration, 0f, 1f);
		Sample(f);
		if(f < 1f) return;
		enabled = false;
		foreach(EventDelegate.Callback callback in onFinished.ToArray()) callback();
	}

	protected virtual void Sample(float f)
	{
	}
}

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		return tween;
	}

	protected override void Sample(float f)
	{
		transform.localScale = from + (to - from) * f;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}

	protected override void Sample(float f)
	{
		transform.localPosition = from + (to - from) * f;
	}
}

public class TweenAlpha : UITweener
{
	public float from;
	public float to;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = go.GetComponent<UISprite>().alpha;
		tween.to = alpha;
		return tween;
	}

	protected override void Sample(float f)
	{
		GetComponent<UISprite>().alpha = from + (to - from) * f;
	}
}
