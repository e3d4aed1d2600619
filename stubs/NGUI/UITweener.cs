// Stands in for NGUI's UITweener and EventDelegate: a tween that, while enabled, advances with the frames, ends on `to` (on `from` when played in reverse) and then calls its onFinished delegates.
using UnityEngine;
using System.Collections.Generic;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear = 0,
		BounceIn = 4,
	}

	public Method method = Method.Linear;
	public AnimationCurve animationCurve;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float _factor;
	int _direction = 1;
	bool _played;
	bool _started;
	float _waited;

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	void Play(bool forward)
	{
		_direction = forward ? 1 : -1;
		_played = true;
		enabled = true;
	}

	// A tween waits, switched off, until it is played or switched on (as a tween left unchecked in the editor).
	protected void Awake()
	{
		if (!_played) enabled = false;
	}

	// Puts the target back at the start of the current direction; the delay counts again on the next play.
	public void ResetToBeginning()
	{
		_started = false;
		_factor = _direction < 0 ? 1f : 0f;
		Sample(_factor);
	}

	protected void Update()
	{
		if (!enabled) return;
		float dt = Time.deltaTime;
		if (!_started)
		{
			_started = true;
			_waited = 0f;
		}
		if (_waited < delay)
		{
			_waited += dt;
			return;
		}
		_factor += duration > 0f ? _direction * dt / duration : _direction;
		if (_factor >= 1f || _factor <= 0f)
		{
			_factor = _factor >= 1f ? 1f : 0f;
			Sample(_factor);
			enabled = false;
			List<EventDelegate> list = onFinished;
			if (list != null)
			{
				foreach (EventDelegate d in list.ToArray()) d.Execute();
			}
		}
		else
		{
			Sample(_factor);
		}
	}

	void Sample(float factor)
	{
		float f = factor;
		if (method == Method.BounceIn) f = 1f - Bounce(1f - f);
		OnUpdate(f);
	}

	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	// Applies the value at f (0 = from, 1 = to) to the target.
	protected abstract void OnUpdate(float f);

	protected static float Lerp(float a, float b, float f)
	{
		return a + (b - a) * f;
	}

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float f)
	{
		return new Vector3(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f), Lerp(a.z, b.z, f));
	}
}

public class EventDelegate
{
	MonoBehaviour _target;
	string _methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		_target = target;
		_methodName = methodName;
	}

	// Calls the target's parameterless method of that name, if the target still exists.
	internal void Execute()
	{
		if (_target == null) return;
		System.Reflection.MethodInfo m = _target.GetType().GetMethod(_methodName,
			System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
			null, System.Type.EmptyTypes, null);
		if (m != null) m.Invoke(_target, null);
	}
}
