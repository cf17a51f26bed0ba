/*
 * Runs a one-time five-star rating prompt. EnableRate shows the panel unless the IsRate preference
 * is set, ClickStar fills the stars up to the chosen one and stores the rating, and SubmitRate
 * closes the panel and sets IsRate. A rating of 4 or 5 also opens the store page, and closing the
 * panel raises OnRateClosed for any listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RateController : MonoBehaviour
{



    public GameObject Item;
    public GameObject BG;
    public Sprite RateStarClose;
    public Sprite RateStarOpen;
    public Image RateStar1;
    public Image RateStar2;
    public Image RateStar3;
    public Image RateStar4;
    public Image RateStar5;

    public event EventHandler OnRateClosed;


    /// <summary>
    /// Stays 0 until a star is clicked, so submitting without a click counts as a low rating.
    /// </summary>
    int Rate;



    /// <summary>
    /// The panel starts hidden and only appears through EnableRate.
    /// </summary>
    public void Awake ()
    {
        Item.SetActive(false);
        BG.SetActive(false);
    }



    /// <summary>
    /// Numbers outside 1 to 5 change neither the sprites nor Rate. For example, 3 fills stars one
    /// to three and empties stars four and five.
    /// </summary>
    public void ClickStar (int mStarNumber)
    {
        switch(mStarNumber)
        {
            case 1:
                RateStar1.sprite = RateStarOpen;
                RateStar2.sprite = RateStarClose;
                RateStar3.sprite = RateStarClose;
                RateStar4.sprite = RateStarClose;
                RateStar5.sprite = RateStarClose;
                Rate = 1;
                break;
            case 2:
                RateStar1.sprite = RateStarOpen;
                RateStar2.sprite = RateStarOpen;
                RateStar3.sprite = RateStarClose;
                RateStar4.sprite = RateStarClose;
                RateStar5.sprite = RateStarClose;
                Rate = 2;
                break;
            case 3:
                RateStar1.sprite = RateStarOpen;
                RateStar2.sprite = RateStarOpen;
                RateStar3.sprite = RateStarOpen;
                RateStar4.sprite = RateStarClose;
                RateStar5.sprite = RateStarClose;
                Rate = 3;
                break;
            case 4:
                RateStar1.sprite = RateStarOpen;
                RateStar2.sprite = RateStarOpen;
                RateStar3.sprite = RateStarOpen;
                RateStar4.sprite = RateStarOpen;
                RateStar5.sprite = RateStarClose;
                Rate = 4;
                break;
            case 5:
                RateStar1.sprite = RateStarOpen;
                RateStar2.sprite = RateStarOpen;
                RateStar3.sprite = RateStarOpen;
                RateStar4.sprite = RateStarOpen;
                RateStar5.sprite = RateStarOpen;
                Rate = 5;
                break;
        }
    }



    /// <summary>
    /// When the user has already rated, DisableRate still runs, so OnRateClosed fires and callers
    /// carry on as if the prompt had been dismissed.
    /// </summary>
    public void EnableRate ()
    {
        if (PlayerPrefs.GetInt("IsRate", 0) == 0 )
        {
            Item.SetActive(true);
            BG.SetActive(true);
        }
        else
        {
            DisableRate();
        }
    }



    public void SubmitRate ()
    {
        if (Rate >= 4)
        {
            // Builds an Android market URI from the app's bundle identifier.
            Application.OpenURL("market://details?id=" + Application.identifier);
            DisableRate();
            PlayerPrefs.SetInt("IsRate", 1);
        }
        else
        {
            DisableRate();
            PlayerPrefs.SetInt("IsRate", 1);
        }

    }


    public void DisableRate()
    {
        Item.SetActive(false);
        BG.SetActive(false);
        if (OnRateClosed != null)
        {
            // The sender passed is the game object, not this component.
            OnRateClosed(this.gameObject, new EventArgs());
        }
    }


    /// <summary>
    /// Clears the flag so that EnableRate will show the prompt again.
    /// </summary>
    public void CleanRateSave ()
    {
        PlayerPrefs.SetInt("IsRate", 0);
    }

}
