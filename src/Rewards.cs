using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System;

public class Rewards : MonoBehaviour {

    public int rewardDebug;
    public int rewardNum;
    public int timeLeft;
    public int timeExtra;

    public int rewardMultiply = 3;
    public int rewardTime = 15;

	// Use this for initialization
	void Start () {
        StartCoroutine(GetText());
    }

    /// <summary>
    /// Counts whole reward periods since the stored date, using online UTC time. A network error
    /// only logs the code. With no stored date the first check stores the clock's reply and counts
    /// nothing. A stored date or reply that can't be parsed throws.
    /// </summary>
    IEnumerator GetText()
    {
        using (UnityWebRequest www = UnityWebRequest.Get("http://www.timeapi.org/utc/now"))
        {
            yield return www.Send();

            if (www.isError)
            {
                Debug.Log(www.responseCode);
            }
            else
            {
                string result = www.downloadHandler.text;

                
                if (ZDatabase.ReadEncString("FechaDiamantes") == "")
                {
                    ZDatabase.WriteEnc("FechaDiamantes", result);
                }
                DateTime storedDate = DateTime.Parse(ZDatabase.ReadEncString("FechaDiamantes"));
                DateTime now = DateTime.Parse(result);

                TimeSpan elapsed = now.Subtract(storedDate);
                // Example: stored 10:00, now 10:37, rewardTime 15. That gives rewardNum 2 and
                // timeExtra 7.
                rewardNum = ((int)elapsed.TotalMinutes / rewardTime);
                timeExtra = ((int)elapsed.TotalMinutes - (rewardNum * rewardTime));

                // This is negative once a period has passed, and positive only while waiting.
                timeLeft = (rewardTime - (int)elapsed.TotalMinutes);
                
                if (rewardNum >= 1)
                {
                    
                    // The stored date moves to now minus the leftover minutes (10:30 in the
                    // example), so the partial period still counts. The balance grows by rewardNum
                    // × rewardMultiply (2 × 3 = 6).
                    ZDatabase.WriteEnc("FechaDiamantes", now.AddMinutes(-timeExtra).ToString());
                    ZDatabase.WriteEnc("Diamonds", ZDatabase.ReadEncInt("Diamonds", 0) + (rewardNum * rewardMultiply));
                    
                }
                else
                {
                    timeLeft = rewardTime - (int)elapsed.TotalMinutes;
                    Debug.Log("Debes esperar " + timeLeft+ " minutos para obtener mas diamantes");
                }
                rewardDebug = ZDatabase.ReadEncInt("Diamonds", 0);
            }
        }
    }


}
