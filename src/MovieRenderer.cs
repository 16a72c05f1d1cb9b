/*
 * Runs the startup sequence. It first clears the SController preference, which keeps
 * PitchTracker's microphone control off. It then waits 5 seconds and plays the splash movie, waits
 * 1 more second and connects game services, and after 2 more seconds loads Controller when dev is
 * set, or Home otherwise.
 */
using UnityEngine;
using System.Collections;
using SA.Common.Pattern;
using UnityEngine.SceneManagement;

public class MovieRenderer : MonoBehaviour {

    public bool dev = false;
	// Use this for initialization
	void Start () {
            PlayerPrefs.SetInt("SController", 0);
            StartCoroutine(CoroutinePlayMovie());
	}

    protected IEnumerator CoroutinePlayMovie()
    {
        yield return new WaitForSeconds(5);
        Handheld.PlayFullScreenMovie("splash.mp4", Color.black, FullScreenMovieControlMode.Hidden,FullScreenMovieScalingMode.AspectFill );

        yield return new WaitForSeconds(1);
        UM_GameServiceManager.Instance.Connect();

        yield return new WaitForSeconds(2);

        if (dev)
        {
            Application.LoadLevel("Controller");
        }
        else
        {
            Application.LoadLevel("Home");
        }
           

    }
}
