// Small working replacement for the DOTween tweening library, not the library itself: own code written from
// its callers in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public enum LogBehaviour { ErrorsOnly }
	public enum LoopType { Restart, Yoyo }
	/// <summary>
	/// Only three eases exist here, and any value but InSine and OutSine runs as OutQuad; DOTween
	/// defines many more.
	/// </summary>
	public enum Ease { OutQuad, InSine, OutSine }

	// One value moving to its end, read as it was when the tween first runs. A tween plays as soon as it is
	// made and advances every frame by Time.deltaTime * timeScale.
	public class Tween
	{
		public float timeScale = 1f;
		readonly float duration;
		readonly Func<bool, Action<float>> begin;
		Action<float> apply;
		bool relative;
		Ease ease = Ease.OutQuad;
		LoopType loopType;
		int loops = 1, loop;
		float elapsed;
		Action onComplete;

		internal Tween(float duration, Func<bool, Action<float>> begin) => (this.duration, this.begin) = (duration, begin);

		public Tween SetRelative() => With(() => relative = true);
		public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) => With(() => (this.loops, this.loopType) = (loops, loopType));
		public Tween SetEase(Ease ease) => With(() => this.ease = ease);
		public Tween OnComplete(Action action) => With(() => onComplete = action);

		Tween With(Action set)
		{
			set();
			return this;
		}

		// It plays already: tweens start when they are made.
		public void Play()
		{
		}

		public void Restart(bool includeDelay = true)
		{
			Render(elapsed = loop = 0);
		}

		public virtual float Duration(bool includeLoops = true) => Looped(duration, includeLoops);

		protected float Looped(float length, bool includeLoops) => !includeLoops ? length : loops < 0 ? float.PositiveInfinity : length * loops;

		internal virtual void Render(float time)
		{
			float t = time / duration;
			(apply ??= begin(relative))(ease == Ease.InSine ? 1f - MathF.Cos(t * MathF.PI / 2f) : ease == Ease.OutSine ? MathF.Sin(t * MathF.PI / 2f) : 1f - (1f - t) * (1f - t));
		}

		internal bool Advance(float deltaTime)
		{
			float total = Duration(true);
			Goto(elapsed = Math.Min(elapsed + deltaTime * timeScale, total));
			if (elapsed < total)
			{
				return false;
			}
			onComplete?.Invoke();
			return true;
		}

		// Goes to a time over all loops, ending each loop it passes; odd Yoyo loops play backward.
		internal void Goto(float time)
		{
			float length = Duration(false);
			int current = Math.Min((int)(time / length), loops < 0 ? int.MaxValue : loops - 1);
			for (; loop < current; loop++)
			{
				Render(loopType == LoopType.Yoyo && loop % 2 == 1 ? 0f : length);
			}
			float local = time - current * length;
			Render(loopType == LoopType.Yoyo && current % 2 == 1 ? length - local : local);
		}
	}

	// Steps at their start times, driven by the sequence alone. Played backward or restarted, it sets each
	// step it passes back as it was, the latest first.
	public class Sequence : Tween
	{
		readonly List<(float start, Tween tween)> steps = new List<(float, Tween)>();
		float lastStart, last;

		internal Sequence() : base(0f, null)
		{
		}

		public Sequence Append(Tween t) => Insert(Duration(false), t);
		public Sequence Join(Tween t) => Insert(lastStart, t);

		public Sequence Insert(float atPosition, Tween t)
		{
			DOTween.Tweens.Remove(t);
			steps.Insert(steps.FindLastIndex(s => s.start <= atPosition) + 1, (lastStart = atPosition, t));
			return this;
		}

		public override float Duration(bool includeLoops = true) =>
			Looped(steps.Select(s => s.start + s.tween.Duration(true)).DefaultIfEmpty(0f).Max(), includeLoops);

		internal override void Render(float time)
		{
			bool backward = time < last;
			for (int i = 0; i < steps.Count; i++)
			{
				(float start, Tween tween) = steps[backward ? steps.Count - 1 - i : i];
				float length = tween.Duration(true), to = Math.Clamp(time - start, 0f, length);
				if (Math.Clamp(last - start, 0f, length) != to)
				{
					tween.Goto(to);
				}
			}
			last = time;
		}
	}

	public static class DOTween
	{
		static TweenRunner runner;

		/// <summary>
		/// A runner killed with its scene is made anew on the next call, and the old tweens are
		/// gone with it; DOTween's own [DOTween] object is kept across scene loads instead.
		/// </summary>
		internal static List<Tween> Tweens => (runner ? runner : runner = new GameObject("[DOTween]").AddComponent<TweenRunner>()).tweens;

		// This replacement has nothing to set up.
		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
		{
		}

		public static Sequence Sequence() => Add(new DG.Tweening.Sequence());

		public static Tween To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
			Move(getter, setter, endValue, duration, -1);

		internal static Tween Move(Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration, int axis) =>
			Add(new Tween(duration, relative =>
			{
				Vector3 from = getter(), to = relative ? from + end : end;
				return e =>
				{
					Vector3 value = Vector3.Lerp(from, to, e), now = getter();
					if (axis >= 0)
					{
						now[axis] = value[axis];
						value = now;
					}
					setter(value);
				};
			}));

		internal static Tween Turn(Func<Quaternion> getter, Action<Quaternion> setter, Vector3 end, float duration) =>
			Add(new Tween(duration, relative =>
			{
				// SetRelative has no effect on rotations in this stub, since relative is never
				// read here, unlike DOTween, where a relative rotation adds its end value to the
				// start.
				Quaternion from = getter(), to = Quaternion.Euler(end.x, end.y, end.z);
				float dot = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w, sign = Math.Sign(dot) | 1;
				float angle = MathF.Acos(Math.Min(dot * sign, 1f)), sin = Math.Max(MathF.Sin(angle), 1e-6f);
				return e =>
				{
					float a = MathF.Sin((1f - e) * angle) / sin, b = MathF.Sin(e * angle) / sin * sign;
					setter(angle < 1e-5f ? to : new Quaternion(a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w));
				};
			}));

		static T Add<T>(T tween) where T : Tween
		{
			Tweens.Add(tween);
			return tween;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOMove(this Transform t, Vector3 endValue, float duration) =>
			DOTween.To(() => t.position, v => t.position = v, endValue, duration);

		public static Tween DOMoveX(this Transform t, float endValue, float duration) =>
			DOTween.Move(() => t.position, v => t.position = v, new Vector3(endValue, 0f, 0f), duration, 0);

		public static Tween DOMoveY(this Transform t, float endValue, float duration) =>
			DOTween.Move(() => t.position, v => t.position = v, new Vector3(0f, endValue, 0f), duration, 1);

		public static Tween DOLocalMoveY(this Transform t, float endValue, float duration) =>
			DOTween.Move(() => t.localPosition, v => t.localPosition = v, new Vector3(0f, endValue, 0f), duration, 1);

		public static Tween DOScaleY(this Transform t, float endValue, float duration) =>
			DOTween.Move(() => t.localScale, v => t.localScale = v, new Vector3(0f, endValue, 0f), duration, 1);

		public static Tween DORotate(this Transform t, Vector3 endValue, float duration) =>
			DOTween.Turn(() => t.rotation, q => t.rotation = q, endValue, duration);

		public static Tween DOLocalRotate(this Transform t, Vector3 endValue, float duration) =>
			DOTween.Turn(() => t.localRotation, q => t.localRotation = q, endValue, duration);
	}
}

namespace DG.Tweening.Core
{
	// The hidden object that advances every tween once a frame; it goes with its scene, and its tweens too.
	public class TweenRunner : MonoBehaviour
	{
		internal readonly List<Tween> tweens = new List<Tween>();

		void Update()
		{
			for (int i = 0; i < tweens.Count; i++)
			{
				if (tweens[i].Advance(Time.deltaTime))
				{
					tweens.RemoveAt(i--);
				}
			}
		}
	}
}
