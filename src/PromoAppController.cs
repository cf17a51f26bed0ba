/*
 * Fetches a list of promoted apps from url when the game starts and, on request, shows one picked
 * at random in a panel whose button opens its store page. Awake hides the panel, and EnableADs
 * does nothing until a non-empty list has loaded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PromoAppController : MonoBehaviour
{
    public GameObject Item;
    public GameObject BG;
    public Text AppName;
    public Text AppDescription;
    public string url;

    PromoAppContainer container;
    PromoApps app;



    public void Awake ()
    {
        Item.SetActive(false);
        BG.SetActive(false);
    }

    void Start ()
    {
        StartCoroutine(LoadApps());
    }

    IEnumerator LoadApps ()
    {
        using (var request = UnityWebRequest.Get(url))
        {
            yield return request.SendWebRequest();
            // A failed request leaves container null, so EnableADs stays silent.
            if (string.IsNullOrEmpty(request.error))
            {
                container = PromoAppContainer.LoadFromText(request.downloadHandler.text);
            }
            else
            {
                Debug.LogWarning(request.error);
            }
        }
    }



    public void EnableADs ()
    {
        if (container == null || container.PromoApps == null || container.PromoApps.Count == 0)
        {
            return;
        }
        // The upper bound is exclusive, so any index from 0 to Count - 1 can come out.
        app = container.PromoApps[Random.Range(0, container.PromoApps.Count)];
        AppName.text = app.AppName;
        AppDescription.text = app.AppDescription;
        Item.SetActive(true);
        BG.SetActive(true);
    }



    public void OpenApp ()
    {
        Application.OpenURL("market://details?id=" + app.AppID);
        DisableADs();
    }


    public void DisableADs ()
    {
        Item.SetActive(false);
        BG.SetActive(false);
    }
}
