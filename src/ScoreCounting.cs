/*
 * While counting is set, moves the score label toward DestroyBall.countBall at 40 per second, so
 * 100 balls take 2.5 seconds, then starts totalBallCounter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreCounting : MonoBehaviour
{
    public static bool counting = false;
    public static float timer = 0f;

    public const float countSpeed = 40f;

    Text text;

    void Start ()
    {
        text = GetComponent<Text>();
    }

    void Update ()
    {
        if (!counting)
        {
            return;
        }
        timer = Mathf.MoveTowards(timer, DestroyBall.countBall, countSpeed * Time.deltaTime);
        text.text = timer.ToString("0");
        // Exact equality holds because MoveTowards returns the target itself once it is within one
        // frame's step.
        if (timer == DestroyBall.countBall)
        {
            counting = false;
            totalBallCounter.totalCounting = true;
        }
    }
}
