/*
 * Shows a pooled "+score" label. It leaves the pool list while it slides down by a third of the
 * screen height and fades out over one second, then it resets its position and rejoins the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GetScoreText : MonoBehaviour
{
    private Text text;
    private float duration = 1f;
    private Vector2 original = Vector2.zero;

    public void SetText(int score, float startPosY,List<GameObject> list)
    {
        list.Remove(gameObject);
        if (text == null)
        {
            text = GetComponent<Text>();
            original = transform.localPosition;
        }
        else
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        text.text = "+" + score.ToString();

        transform.DOLocalMoveY(startPosY - Screen.height / 3, duration);
        text.DOFade(0, duration).onComplete = () =>
        {
            transform.localPosition = original;
            list.Add(gameObject);
        };
    }
}
