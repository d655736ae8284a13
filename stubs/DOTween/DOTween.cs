// Small working replacement for DOTween's DOScale: eases a transform's localScale to a value over
// time on the engine's frame loop; a new tween on the same transform replaces the running one.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly Dictionary<Transform, int> running = new Dictionary<Transform, int>();

        public static void DOScale(this Transform target, Vector3 endValue, float duration)
        {
            int id = running[target] = running.TryGetValue(target, out var last) ? last + 1 : 1;
            Vector3 start = target.localScale;
            float elapsed = 0;
            Engine.tickers.Add(() =>
            {
                if (running[target] != id) return false;
                elapsed += Time.deltaTime;
                target.localScale = Vector3.Lerp(start, endValue, duration > 0 ? elapsed / duration : 1);
                return elapsed < duration;
            });
        }
    }
}
