using UnityEngine;
using UnityEngine.UI;

public class totalBallCounter : MonoBehaviour
{
    public static bool totalCounting = false;
    public static float timer = 0f;

    public const float countSpeed = 40f;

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
        timer = Mathf.MoveTowards(timer, SpawnBall.totalBall, countSpeed * Time.deltaTime);
        text.text = timer.ToString("0");
        if (timer == SpawnBall.totalBall)
        {
            totalCounting = false;
        }
    }
}
