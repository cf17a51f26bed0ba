/*
 * Started by ScoreCounting when that finishes: counts this label toward SpawnBall.totalBall at the
 * same 40 per second and stops there. timer is not reset here, so counting resumes from its last
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class totalBallCounter : MonoBehaviour
{
    public static bool totalCounting = false;
    public static float timer = 0f;

    Text text;

    void Start ()
    {
        text = GetComponent<Text>();
    }

    void Update ()
    {
        if (!totalCounting)
        {
            return;
        }
        timer = Mathf.MoveTowards(timer, SpawnBall.totalBall, ScoreCounting.countSpeed * Time.deltaTime);
        text.text = timer.ToString("0");
        if (timer == SpawnBall.totalBall)
        {
            totalCounting = false;
        }
    }
}
