/*
 * Dims the Main Camera's bloom to 0.2 while this popup is shown. Closing restores it to 0.5 and
 * hides the popup, and Donar opens the donation page in the browser.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class PopupDonar : MonoBehaviour {

    void OnEnable()
    {
        GameObject.Find("Main Camera").GetComponent<Bloom>().bloomIntensity = 0.2f;
    }

    public void Cerrar()
    {
        GameObject.Find("Main Camera").GetComponent<Bloom>().bloomIntensity = 0.5f;
        gameObject.SetActive(false);
    }

    public void Donar()
    {
        Application.OpenURL("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=DONATE_BUTTON_ID");
    }

}
