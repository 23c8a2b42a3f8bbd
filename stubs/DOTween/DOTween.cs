// Stand-in for DOTween (DG.Tweening): a small working tweener, advanced by UnityEngine.Engine's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	/// <summary>
	/// Only five eases exist here, while DOTween offers many more.
	/// </summary>
	public enum Ease { Linear, OutBack, OutQuad, InQuad, InSine }
	/// <summary>
	/// Fast is the only mode here; DOTween also has others, such as FastBeyond360.
	/// </summary>
	public enum RotateMode { Fast }

	public static class DOTween
	{
		internal static readonly List<Tween> all = new();

		public static Sequence Sequence() => new();

		// A tween starts on the frame after the one it was made in; one whose target died ends silently.
		internal static void Step(float dt)
		{
			foreach (var x in all.ToArray())
			{
				if (x.killed || x.inSequence || x.born >= Engine.frame) continue;
				if (x.Lost) x.killed = true;
				else if (x.Run(dt) >= 0 && !x.killed) x.End();
			}
			all.RemoveAll(x => x.killed || x.inSequence);
		}
	}

	public abstract class Tween
	{
		internal float duration, t;
		internal int loops = 1, loop, born = Engine.frame;
		internal bool started, killed, inSequence;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;

		internal Tween() => DOTween.all.Add(this);

		internal virtual bool Lost => false;
		internal virtual float Length => duration;
		internal virtual void Begin() { }
		internal virtual void Set(float k) { }

		// Back to the start values, for the next loop.
		internal virtual void Rewind()
		{
			t = loop = 0;
			if (started) Set(0);
		}

		// Plays dt seconds: the time left over once it has finished, or -1 while it runs.
		internal virtual float Run(float dt)
		{
			if (!started) Begin();
			started = true;
			while (true)
			{
				t += dt;
				if (t < duration - 1e-4f)
				{
					Set(Eval(t / duration));
					return -1;
				}
				Set(1);
				dt = Math.Max(0, t - duration);
				t = 0;
				if (loops >= 0 && ++loop >= loops) return dt;
				if (duration <= 0) return -1;
			}
		}

		float Eval(float k) => ease switch
		{
			Ease.Linear => k,
			Ease.OutBack => (k -= 1) * k * (2.70158f * k + 1.70158f) + 1,
			Ease.InQuad => k * k,
			Ease.InSine => 1 - MathF.Cos(k * MathF.PI / 2),
			_ => k * (2 - k),
		};

		internal void End() { killed = true; onComplete?.Invoke(); }

		public void Kill(bool complete = false)
		{
			if (killed) return;
			killed = !complete || Lost;
			if (killed) return;
			if (loops < 0) loops = loop + 1;
			Run(1e9f);
			End();
		}
	}

	public class Tweener : Tween
	{
		internal Object target;
		internal Func<Vector3> get;
		internal Action<Vector3> set;
		internal bool angles;
		internal Vector3 from, to;
		internal Tweener() { }

		internal override bool Lost => target == null;

		internal override void Begin()
		{
			from = get();
			// RotateMode.Fast: each angle turns the short way round.
			if (angles) to = from + new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
		}

		static float Turn(float a, float b) => Mathf.Repeat(b - a + 180, 360) - 180;

		internal override void Set(float k) => set(from + (to - from) * k);
	}

	sealed class Gap : Tween { }

	public class Sequence : Tween
	{
		readonly List<Tween> items = new();
		int at;

		public Sequence Append(Tween t) { t.inSequence = true; items.Add(t); return this; }

		public Sequence AppendInterval(float interval) => Append(new Gap { duration = interval });

		internal override bool Lost => items.Exists(x => x.Lost);
		internal override float Length => items.Sum(x => x.Length);

		internal override void Rewind()
		{
			for (var i = items.Count - 1; i >= 0; i--) items[i].Rewind();
			at = 0;
			loop = 0;
		}

		internal override float Run(float dt)
		{
			while (true)
			{
				for (; at < items.Count; at++)
				{
					if ((dt = items[at].Run(dt)) < 0) return -1;
					items[at].onComplete?.Invoke();
				}
				if (loops >= 0 && ++loop >= loops) return dt;
				var l = loop;
				Rewind();
				loop = l;
				if (Length <= 0) return -1;
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		static Tweener To(Object o, float d, Func<Vector3> get, Action<Vector3> set, Vector3 to, bool angles = false) =>
			new() { target = o, duration = d, get = get, set = set, to = to, angles = angles };

		public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) =>
			To(g, duration, () => new Vector3(g.alpha, 0), v => g.alpha = v.x, new Vector3(endValue, 0));
		public static Tweener DOFade(this Image i, float endValue, float duration) =>
			To(i, duration, () => new Vector3(i.color.a, 0), v => i.color = new Color(i.color.r, i.color.g, i.color.b, v.x), new Vector3(endValue, 0));
		public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(new Vector3(endValue, endValue, endValue), duration);
		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => To(t, duration, () => t.localScale, v => t.localScale = v, endValue);
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) => To(t, duration, () => t.position, v => t.position = v, endValue);
		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) => To(t, duration, () => t.localPosition, v => t.localPosition = v, endValue);
		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
			To(t, duration, () => t.localPosition, v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z), new Vector3(endValue, 0));
		/// <summary>
		/// The mode argument is not read; every rotation turns the short way, as RotateMode.Fast
		/// does in DOTween.
		/// </summary>
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			To(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, endValue, true);
		public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration) =>
			To(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v.y), new Vector3(0, endValue));
	}
}
