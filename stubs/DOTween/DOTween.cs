// Stand-in for DOTween (DG.Tweening), the tween package: tweens start on the next update from the
// value they find then (after their delay), and interpolate over scaled time with their ease, loops
// (Yoyo, -1 for ever), relative end and OnComplete. The engine stand-in steps them once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease { Linear, InOutSine, OutQuad, InCubic, OutCubic, InOutCubic }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, LocalAxisAdd }

	public class Tween
	{
		internal object target;
		internal float duration, delay, elapsed, delayElapsed;
		internal Ease ease = Ease.OutQuad;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool relative, started, killed;
		internal TweenCallback onComplete;
		/// <summary>Reads the start value and works out the end; gives the setter for an eased 0..1 position.</summary>
		internal Func<bool, Action<float>> startup;
		Action<float> apply;

		public Tween SetEase(Ease ease) { this.ease = ease; return this; }
		public Tween SetDelay(float delay) { this.delay = delay; return this; }
		public Tween SetRelative(bool isRelative = true) { relative = isRelative; return this; }
		public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
		public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

		/// <summary>Advances by dt; true once the tween has finished.</summary>
		internal bool Step(float dt)
		{
			if (!started)
			{
				delayElapsed += dt;
				if (delayElapsed < delay) return false;
				dt = delayElapsed - delay;
				started = true;
				apply = startup(relative);
			}
			elapsed += dt;
			int cycle = duration <= 0 ? 0 : (int)(elapsed / duration);
			bool finished = loops >= 0 && (duration <= 0 || cycle >= Math.Max(1, loops));
			float t = finished ? 1f : (elapsed - cycle * duration) / duration;
			if (finished) cycle = Math.Max(1, loops) - 1;
			if (loopType == LoopType.Yoyo && cycle % 2 == 1) t = 1f - t;
			apply(Eased(ease, t));
			if (finished && onComplete != null) onComplete();
			return finished;
		}

		static float Eased(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1 - (float)Math.Pow(1 - t, 3);
				case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
				default: return 1 - (1 - t) * (1 - t);
			}
		}
	}

	public class Tweener : Tween { }

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return ToFloat(setter, getter, setter, endValue, duration);
		}

		/// <summary>A float tween owned by target: DOKill on the target stops it.</summary>
		internal static Tweener ToFloat(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Make(target, duration, relative =>
			{
				float from = getter(), to = relative ? from + endValue : endValue;
				return t => setter(from + (to - from) * t);
			});
		}

		/// <summary>A colour tween owned by target, from the colour it finds when it starts.</summary>
		internal static Tweener ToColor(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return Make(target, duration, relative =>
			{
				Color from = getter();
				return t => setter(Color.Lerp(from, endValue, t));
			});
		}

		internal static Tweener Make(object target, float duration, Func<bool, Action<float>> startup)
		{
			Tweener tween = new Tweener { target = target, duration = duration, startup = startup };
			tweens.Add(tween);
			return tween;
		}

		internal static int Kill(object target)
		{
			int count = 0;
			foreach (Tween t in tweens)
				if (t.target == target && !t.killed) { t.killed = true; count++; }
			return count;
		}

		internal static void Clear() { tweens.Clear(); }

		/// <summary>Steps the tweens made before this update; those of destroyed objects are dropped.</summary>
		internal static void Step(float dt)
		{
			foreach (Tween t in tweens.ToArray())
			{
				UnityEngine.Object owner = t.target as UnityEngine.Object;
				bool destroyed = owner is not null && owner == null;
				if (destroyed || (!t.killed && t.Step(dt))) t.killed = true;
			}
			tweens.RemoveAll(t => t.killed);
		}
	}

	/// <summary>The DO* shortcuts the scripts call, on transforms, graphics, renderers, canvas groups and materials.</summary>
	public static class ShortcutExtensions
	{
		static Tweener Vector(Transform target, float duration, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Func<Vector3, bool, Vector3> end)
		{
			return DOTween.Make(target, duration, relative =>
			{
				Vector3 from = getter(), to = end(from, relative);
				return t => setter(Vector3.Lerp(from, to, t));
			});
		}

		static Vector3 With(Vector3 v, int axis, float value, bool add)
		{
			if (axis == 0) v.x = add ? v.x + value : value;
			if (axis == 1) v.y = add ? v.y + value : value;
			return v;
		}

		static Tweener Axis(Transform target, float duration, DOGetter<Vector3> getter, DOSetter<Vector3> setter, int axis, float endValue)
		{
			return DOTween.Make(target, duration, relative =>
			{
				Vector3 from = getter(), to = With(from, axis, endValue, relative);
				float a = axis == 0 ? from.x : from.y, b = axis == 0 ? to.x : to.y;
				return t => setter(With(getter(), axis, a + (b - a) * t, false));
			});
		}

		/// <summary>
		/// The snapping argument is ignored, here and in the other moves that take it, so values
		/// are never rounded to whole numbers as DOTween does when snapping is true.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector(target, duration, () => target.position, v => target.position = v, (from, rel) => rel ? from + endValue : endValue);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, duration, () => target.position, v => target.position = v, 0, endValue);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector(target, duration, () => target.localPosition, v => target.localPosition = v, (from, rel) => rel ? from + endValue : endValue);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, duration, () => target.localPosition, v => target.localPosition = v, 0, endValue);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, duration, () => target.localPosition, v => target.localPosition = v, 1, endValue);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Axis(target, duration, () => target.localScale, v => target.localScale = v, 0, endValue);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Axis(target, duration, () => target.localScale, v => target.localScale = v, 1, endValue);
		}

		/// <summary>Moves to endValue in a straight line while hopping numJumps times jumpPower high.</summary>
		public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			return DOTween.Make(target, duration, relative =>
			{
				Vector3 from = target.position, to = relative ? from + endValue : endValue;
				return t =>
				{
					float hop = t * numJumps % 1f;
					target.position = Vector3.Lerp(from, to, t) + Vector3.up * (t >= 1f ? 0f : jumpPower * 4f * hop * (1f - hop));
				};
			});
		}

		/// <summary>
		/// Euler angles are lerped number by number, so with RotateMode.Fast a turn from 350 to 10
		/// degrees sweeps 340 degrees back through 180, while DOTween's Fast mode takes the 20
		/// degree way round.
		/// </summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Vector(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v,
				(from, rel) => rel || mode == RotateMode.LocalAxisAdd ? from + endValue : endValue);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return DOTween.ToFloat(target, () => target.color.a, a => target.color.a = a, endValue, duration);
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return DOTween.ToFloat(target, () => target.color.a, a => target.color.a = a, endValue, duration);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return DOTween.ToFloat(target, () => target.alpha, a => target.alpha = a, endValue, duration);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return DOTween.ToColor(target, () => target.color, c => target.color = c, endValue, duration);
		}

		public static Tweener DOColor(this Material target, Color endValue, float duration)
		{
			return DOTween.ToColor(target, () => target.color, c => target.color = c, endValue, duration);
		}

		/// <summary>
		/// The complete flag is ignored and the tweens are only marked killed, so their end value
		/// and OnComplete never come, unlike DOTween, which with complete true first jumps them to
		/// the end and runs OnComplete.
		/// </summary>
		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target); }
	}
}
