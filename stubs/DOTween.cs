// Stand-in for DOTween (DG.Tweening): moves a transform over the engine stand-in's frames, then
// calls OnComplete. A killed tween stops where it is and never completes; a paused one holds
// until it is played again.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { Linear }

	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	public delegate void TweenCallback();

	public class Tweener
	{
		internal Transform target;
		internal Vector3 to, from;
		internal bool onlyX, relative, paused, begun;
		internal float duration, elapsed;
		internal TweenCallback onComplete;
		internal object id;

		public Tweener SetEase(Ease ease) { return this; }
		public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
		public Tweener SetId(object tweenId) { id = tweenId; return this; }
		public Tweener SetRelative() { relative = true; return this; }

		/// <summary>Moves one frame on; true when the tween has finished.</summary>
		internal bool Step(float dt)
		{
			if (!target) return true;
			if (!begun)
			{
				begun = true;
				from = target.position;
				if (relative) to = from + to;
			}
			elapsed += dt;
			float t = duration <= 0f ? 1f : Mathf.Min(elapsed / duration, 1f);
			Vector3 p = target.position;
			float x = from.x + (to.x - from.x) * t;
			target.position = onlyX ? new Vector3(x, p.y, p.z) : from + (to - from) * t;
			return t >= 1f;
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tweener> tweens = new List<Tweener>();

		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

		public static int Kill(object id)
		{
			return tweens.RemoveAll(t => Equals(t.id, id));
		}

		internal static void Clear() { tweens.Clear(); }

		internal static void Update(float dt)
		{
			foreach (Tweener t in tweens.ToArray())
			{
				if (t.paused || !tweens.Contains(t) || !t.Step(dt)) continue;
				tweens.Remove(t);
				if (t.onComplete != null) t.onComplete();
			}
		}

		internal static Tweener Add(Transform target, Vector3 to, float duration, bool onlyX)
		{
			Tweener t = new Tweener { target = target, to = to, duration = duration, onlyX = onlyX };
			tweens.Add(t);
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Add(target, endValue, duration, false);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return DOTween.Add(target, new Vector3(endValue, 0f, 0f), duration, true);
		}

		public static int DOPause(this Transform target)
		{
			return DOTween.tweens.Where(t => t.target == target).Count(t => t.paused = true);
		}

		public static int DOPlay(this Transform target)
		{
			return DOTween.tweens.Where(t => t.target == target).Count(t => !(t.paused = false));
		}
	}
}
