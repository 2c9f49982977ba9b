// Stand-in for the DOTween library (DG.Tweening): scale tweens and delayed calls, advanced by the
// engine's frames, with the members the game's scripts use.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal object target;
        internal System.Action<float> apply;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;

        /// <summary>loops -1 repeats for ever.</summary>
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>Moves on by deltaTime; true once the last loop has ended.</summary>
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            int loop = duration > 0 ? (int)(elapsed / duration) : loops;
            bool done = loops >= 0 && loop >= loops;
            if (done) loop = loops - 1;
            float progress = done ? 1 : elapsed / duration - loop;
            apply?.Invoke(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - progress : progress);
            return done;
        }
    }

    public static class DOTween
    {
        static List<Tween> tweens = new List<Tween>();

        internal static Tween Add(Tween tween)
        {
            tweens.Add(tween);
            return tween;
        }

        /// <summary>Called by the engine once a frame.</summary>
        public static void Update(float deltaTime)
        {
            foreach (var tween in tweens.ToList())
            {
                if (!tweens.Contains(tween) || !tween.Advance(deltaTime)) continue;
                tweens.Remove(tween);
                if (tween.onComplete != null) Engine.Run(() => tween.onComplete());
            }
        }

        public static int Kill(object target) { return tweens.RemoveAll(t => t.target == target); }

        public static void KillAll() { tweens.Clear(); }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale, to = Vector3.one * endValue;
            // Progress is applied linearly here. DOTween's default ease is OutQuad, so the
            // in-between scales differ, though the end value is the same.
            return DOTween.Add(new Tween { target = target, duration = duration, apply = p => target.localScale = from + (to - from) * p });
        }

        /// <summary>
        /// The complete argument is ignored: the target's tweens are dropped without reaching their
        /// end or calling OnComplete, which DOTween does when complete is true.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target); }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Add(new Tween { duration = delay, onComplete = callback });
        }
    }
}
