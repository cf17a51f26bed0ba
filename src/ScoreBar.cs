/*
 * Fills a UI Image in proportion to the number shown in a linked Text, full at 40.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreBar : MonoBehaviour
{
    Vector3 start, end;
    public Text text;
    Image bar;
	
	void Start ()
    {
        start = new Vector3(0, 0, 0);
        end = new Vector3(357, 0, 0);
        bar = GetComponent<Image>();
	}
	
	
	
	void Update ()
    {
        // Example: text "20" gives 0.5; values of 40 or more fill completely.
        float score = float.Parse(text.text)/40;
        
        if (score < 1)
        {
            bar.fillAmount = Mathf.Lerp(0, 1, score);
        }
        else
        {
            bar.fillAmount = Mathf.Lerp(0, 1, 1);
        }
        
	}
}
