// Stand-in for DOTween (DG.Tweening), written from the calls in Basics.cs and Sequences.cs: tweens interpolate
// linearly from the value at their start to their end, with loops and yoyo, driven by the engine's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public enum LogBehaviour { ErrorsOnly }
	public enum LoopType { Restart, Yoyo }
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T value);

	public abstract class Tween
	{
		internal float duration, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool relative, begun;
		internal abstract void Goto(float time);

		// Moves on by deltaTime and says whether the tween still runs.
		internal bool Advance(float deltaTime)
		{
			elapsed += deltaTime;
			int cycle = (int)(elapsed / duration);
			bool over = loops >= 0 && cycle >= loops;
			if (over) cycle = loops - 1;
			float time = over ? duration : elapsed - cycle * duration;
			Goto(loopType == LoopType.Yoyo && cycle % 2 == 1 ? duration - time : time);
			return !over;
		}
	}

	public class Tweener : Tween
	{
		readonly Func<bool, Action<float>> begin;
		Action<float> apply;

		internal Tweener(float duration, Func<bool, Action<float>> begin)
		{
			this.duration = duration;
			this.begin = begin;
			DOTween.Add(this);
		}

		internal override void Goto(float time)
		{
			if (!begun) apply = begin(relative);
			begun = true;
			apply(time / duration);
		}

		internal static Tweener Of(Func<float> get, Action<float> set, float end, float duration) =>
			new Tweener(duration, relative => { var a = get(); var b = relative ? a + end : end; return f => set(a + (b - a) * f); });

		internal static Tweener Of(DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration) =>
			new Tweener(duration, relative => { var a = get(); var b = relative ? a + end : end; return f => set(Vector3.Lerp(a, b, f)); });
	}

	public class Sequence : Tween
	{
		readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
		float last;

		internal Sequence() => DOTween.Add(this);

		public Sequence Append(Tween t) => Insert(last = duration, t);
		public Sequence Join(Tween t) => Insert(last, t);
		/// <summary>
		/// Returns one cycle's length with loops left out, while DOTween's Duration() counts loops
		/// by default.
		/// </summary>
		public float Duration() => duration;

		public Sequence Insert(float atPosition, Tween t)
		{
			DOTween.tweens.Remove(t);
			items.Add((atPosition, t));
			duration = Math.Max(duration, atPosition + t.duration);
			return this;
		}

		internal override void Goto(float time)
		{
			// Nested tweens are stepped straight to a clamped time, so their own loops never play
			// inside a sequence, unlike in DOTween.
			foreach (var (at, t) in items) if (t.begun || time >= at) t.Goto(Math.Clamp(time - at, 0, t.duration));
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();
		static GameObject driver;

		/// <summary>
		/// All three settings are ignored in this stub, while DOTween.Init applies them.
		/// </summary>
		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }
		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) => Tweener.Of(getter, setter, endValue, duration);
		public static Sequence Sequence() => new Sequence();

		internal static void Add(Tween t)
		{
			if (!driver)
			{
				tweens.Clear();
				driver = new GameObject("[DOTween]");
				driver.AddComponent<DOTweenComponent>();
			}
			tweens.Add(t);
		}
	}

	public class DOTweenComponent : MonoBehaviour
	{
		void Update() => DOTween.tweens.ToList().ForEach(t => { if (!t.Advance(Time.deltaTime)) DOTween.tweens.Remove(t); });
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) => Tweener.Of(() => t.position, v => t.position = v, endValue, duration);
		public static Tweener DOMoveX(this Transform t, float endValue, float duration) => Tweener.Of(() => t.position.x, x => t.position = t.position with { x = x }, endValue, duration);
		public static Tweener DOMoveY(this Transform t, float endValue, float duration) => Tweener.Of(() => t.position.y, y => t.position = t.position with { y = y }, endValue, duration);
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) => Tweener.Of(() => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);
		public static Tweener DOScaleY(this Transform t, float endValue, float duration) => Tweener.Of(() => t.localScale.y, y => t.localScale = t.localScale with { y = y }, endValue, duration);
		public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
	}
}
