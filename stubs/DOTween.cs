// Stands in for DG.Tweening (DOTween), not its code: DOLocalMoveX moves localPosition.x to its end
// over the given seconds of game time, and OnComplete runs its callback on arrival.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public class Tweener
	{
		internal Transform target;
		internal float start, end, duration, elapsed;
		internal TweenCallback onComplete;

		public Tweener OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			Tweener tween = new Tweener { target = target, start = target.localPosition.x, end = endValue, duration = duration };
			TweenRunner.Add(tween);
			return tween;
		}
	}

	/// <summary>Moves the running tweens each frame, on an object kept over scene loads.</summary>
	internal class TweenRunner : MonoBehaviour
	{
		private static TweenRunner instance;
		private List<Tweener> tweens = new List<Tweener>();

		internal static void Add(Tweener tween)
		{
			if (!instance) {
				instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
				DontDestroyOnLoad(instance);
			}
			instance.tweens.Add(tween);
		}

		private void Update()
		{
			foreach (Tweener tween in tweens.ToArray()) {
				if (!tween.target) {
					tweens.Remove(tween);
					continue;
				}
				tween.elapsed += Time.deltaTime;
				float t = tween.elapsed >= tween.duration ? 1f : tween.elapsed / tween.duration;
				Vector3 p = tween.target.localPosition;
				tween.target.localPosition = new Vector3(tween.start + (tween.end - tween.start) * t, p.y, p.z);
				if (t >= 1f) {
					tweens.Remove(tween);
					if (tween.onComplete != null) tween.onComplete();
				}
			}
		}
	}
}
