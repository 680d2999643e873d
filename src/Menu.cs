using System;
using UnityEngine;

public class Menu : MonoBehaviour
{
    public static int year;
    public static int mouth;
    public static int day;
    public static Ball ball;

    private void Start()
    {
        year = DateTime.Today.Year;
        mouth = DateTime.Today.Month;
        day = DateTime.Today.Day;
        ball = FindObjectOfType<Ball>();
    }

    public void CancelSignBtnShakeAnim()
    {
        transform.Find("signBtn").GetComponent<Animator>().enabled = false;
    }
}
