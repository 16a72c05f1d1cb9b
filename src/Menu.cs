/*
 * Handles the menu's buttons. Most play a click from Sonidos on this object's AudioSource and then
 * load a scene, open or close the settings panel, open game-service screens or apply a graphics
 * level; Donate shows a dialog instead. Scene changes go through LoadScene, which shows Loader and
 * waits two seconds before loading asynchronously. Update fades Musica up or down one step per
 * frame, driven by the two flags and the shared counter v.
 */
using UnityEngine;
using System.Collections;
using SA.Common.Pattern;
using UnityStandardAssets.ImageEffects;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class Menu : MonoBehaviour {

    public GameObject Loader;
    public GameObject Ajustes;
    public List<AudioClip> Sonidos;
    public AudioSource Musica;
    public GameObject cam;
    public GameObject slider;
    public bool AutoSubirVolumen;
    bool BajarVolumen = false;
    bool SubirVolumen = false;
    /// <summary>
    /// Fade step counter: 40 steps at 0.025 and 100 steps at 0.01 both reach full volume 1.0.
    /// </summary>
    float v = 40;

    void Update () {
        // Fade-down takes volume from 1.0 to 0 over 40 frames starting at v = 40, then holds at v
        // = 0 while the flag stays set.
        if (BajarVolumen)
        {
            if (v > 0)
            {
                v--;
                Musica.volume = v * .025f;
            }
        }

        if (SubirVolumen)
        {
            if (v < 100)
            {
                v++;
                Musica.volume = v * .01f;
            }
        }

        // After a fade-up ends at v = 100 (volume 1.0), v returns to 40 so a later fade-down
        // starts from full volume, since 40 × 0.025 = 1.0.
        if (SubirVolumen == true && v == 100)
        {
            SubirVolumen = false; v = 40;
        }
    }

    void Start () {
        
        if (AutoSubirVolumen)
        {
            // Starting from 0 makes the music rise from silence over 100 frames.
            v = 0;
            SubirVolumen = true;
        }
            
    }

    public void RestartLevel()
    {
        // Sonidos needs at least four clips, because indexes 1, 2 and 3 are used.
        GetComponent<AudioSource>().clip = Sonidos[3];
        GetComponent<AudioSource>().Play();
        // Reloads whichever scene is currently loaded.
        StartCoroutine(LoadScene(Application.loadedLevelName));
    }

    public void GoHome()
    {
        GetComponent<AudioSource>().clip = Sonidos[3];
        GetComponent<AudioSource>().Play();
        StartCoroutine(LoadScene("Home"));
    }

    public void GoSongs()
    {
        // The music fades out frame by frame while LoadScene waits.
        BajarVolumen = true;
        GetComponent<AudioSource>().clip = Sonidos[1];
        GetComponent<AudioSource>().Play();
        StartCoroutine(LoadScene("Menu"));
    }

    public void GoAjustes()
    {
        GetComponent<AudioSource>().clip = Sonidos[1];
        GetComponent<AudioSource>().Play();
        Ajustes.SetActive(true);
    }

    public void Logros()
    {
        GetComponent<AudioSource>().clip = Sonidos[1];
        GetComponent<AudioSource>().Play();
        UM_GameServiceManager.Instance.ShowAchievementsUI();
    }

    public void CerrarAjustes()
    {
        GetComponent<AudioSource>().clip = Sonidos[3];
        GetComponent<AudioSource>().Play();
        Ajustes.SetActive(false);
    }

    public void Tablas()
    {
        GetComponent<AudioSource>().clip = Sonidos[1];
        GetComponent<AudioSource>().Play();
        UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
    }

    public void Donate()
    {
       MobileNativeDialog dialog =  new MobileNativeDialog("BE A HERO", "I am always trying to make your experience as good as possible. But this costs time and money. If you like this game please leave a tip for the developer.");
        // The player's answer arrives later through OnDialogClose.
        dialog.OnComplete += OnDialogClose; 
    }


    public void Graficos()
    {
        GetComponent<AudioSource>().clip = Sonidos[2];
        GetComponent<AudioSource>().Play();
        // The slider value is turned into text and parsed as an int, so it must be a whole number.
        // An unset preference counts as level 2, and nothing changes when the chosen level equals
        // the stored one.
        if (PlayerPrefs.GetInt("Graficos", 2) != int.Parse(slider.GetComponent<UnityEngine.UI.Slider>().value.ToString()))
        {

            // Level 0 turns all three camera effects off, level 1 turns off only Bloom, and any
            // other level turns all three on.
            if (int.Parse(slider.GetComponent<UnityEngine.UI.Slider>().value.ToString()) == 0)
            {
                cam.GetComponent<Bloom>().enabled = false;
                cam.GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>().enabled = false;
                cam.GetComponent<UnityStandardAssets.CinematicEffects.TonemappingColorGrading>().enabled = false;
            }
            else if (int.Parse(slider.GetComponent<UnityEngine.UI.Slider>().value.ToString()) == 1)
            {
                cam.GetComponent<Bloom>().enabled = false;
                cam.GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>().enabled = true;
                cam.GetComponent<UnityStandardAssets.CinematicEffects.TonemappingColorGrading>().enabled = true;
            }
            else
            {
                cam.GetComponent<Bloom>().enabled = true;
                cam.GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>().enabled = true;
                cam.GetComponent<UnityStandardAssets.CinematicEffects.TonemappingColorGrading>().enabled = true;
            }

            PlayerPrefs.SetInt("Graficos", int.Parse(slider.GetComponent<UnityEngine.UI.Slider>().value.ToString()));
        }
    }

    void OnDialogClose(MNDialogResult result)
    {
        //parsing result
        switch (result)
        {
            // YES opens the donation page, NO shows an ad, and any other result does nothing.
            case MNDialogResult.YES:
                Application.OpenURL("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=DONATE_BUTTON_ID");
                break;
            case MNDialogResult.NO:
                Advertisement.Show();
                break;
        }
    }

    public IEnumerator LoadScene(string name)
    {
        Loader.SetActive(true);
        yield return new WaitForSeconds(2f);
        // The coroutine resumes only after the scene load has finished.
        AsyncOperation async = Application.LoadLevelAsync(name);
        yield return async;

    }
}
