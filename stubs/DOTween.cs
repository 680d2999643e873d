// Stand-in for DOTween (DG.Tweening): a tween moves its value linearly on the frame clock, ends on the end value, then calls onComplete.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening;

public class Tween
{
    public Action onComplete;

    /// <summary>
    /// The value moves by even steps, one per frame. Real DOTween uses an OutQuad ease by default.
    /// </summary>
    public Tween(Func<float> get, Action<float> set, float end, float duration)
    {
        float start = get(), frames = (float)Math.Round(duration / Engine.deltaTime), frame = 0;
        Engine.Schedule(() =>
        {
            set(++frame < frames ? start + (end - start) * frame / frames : end);
            if (frame == frames)
                onComplete?.Invoke();
            return frame == frames;
        });
    }
}

public static class TweenExtensions
{
    public static Tween DOLocalMoveY(this Transform t, float y, float duration) =>
        new Tween(() => t.localPosition.y, v => t.localPosition = t.localPosition with { y = v }, y, duration);

    public static Tween DOMoveY(this Transform t, float y, float duration) =>
        new Tween(() => t.position.y, v => t.position = t.position with { y = v }, y, duration);

    public static Tween DOFade(this Text text, float alpha, float duration) =>
        new Tween(() => text.color.a, v => text.color = text.color with { a = v }, alpha, duration);
}
