/*
 * Stores today's date and the first active Ball in statics when Start runs, so they are set only
 * after the first frame. It also stops the signBtn child's Animator on request.
 */
using System;
using UnityEngine;

public class Menu : MonoBehaviour
{
    public static int year;
    public static int month;
    public static int day;
    public static Ball ball;

    private void Start()
    {
        year = DateTime.Today.Year;
        month = DateTime.Today.Month;
        day = DateTime.Today.Day;
        ball = FindObjectOfType<Ball>();
    }

    public void CancelSignBtnShakeAnim()
    {
        transform.Find("signBtn").GetComponent<Animator>().enabled = false;
    }
}
