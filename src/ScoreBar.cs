using UnityEngine;
using UnityEngine.UI;

public class ScoreBar : MonoBehaviour
{
    Vector3 start, end;
    public Text text;
    Image blood;
	
	void Start ()
    {
        start = new Vector3(0, 0, 0);
        end = new Vector3(357, 0, 0);
        blood = GetComponent<Image>();
	}
	
	
	
	void Update ()
    {
        float score = float.Parse(text.text)/40;
        
        if (score < 1)
        {
            blood.fillAmount = Mathf.Lerp(0, 1, score);
        }
        else
        {
            blood.fillAmount = Mathf.Lerp(0, 1, 1);
        }
        
	}
}
