/*
 * Shows frame-rate figures in UI texts. Update measures frames per second four times a second.
 * Only between 20 and 80 seconds after start, a window set by the Iniciado coroutine, does it
 * track the lowest and highest readings and their midpoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class Preformance : MonoBehaviour {
    public Text FPS;
    public Text FPSMIN;
    public Text FPSMAX;
    public Text FPSAVE;
    public Text CPU;
    public Text RAM;
    bool iniciado = false;

    float min = 0;
    float max = 0;
    float ave = 0;
    float act = 0;
    int frameCount = 0;
    float dt = 0.0f;
    float updateRate = 4f;


    IEnumerator Iniciado()
    {
      
        yield return new WaitForSeconds(20);
        iniciado = true;

        yield return new WaitForSeconds(60);
        iniciado = false;
    }

    void Start () {
        StartCoroutine(Iniciado());
    }
    // Update is called once per frame
    void Update () {

        frameCount++;
        dt += Time.unscaledDeltaTime;
        // Example: 15 frames over 0.26 s gives 58 fps. Subtracting one 0.25 s period instead of
        // zeroing carries the extra 0.01 s into the next window.
        if (dt > 1.0f / updateRate)
        {
            act = Mathf.RoundToInt(frameCount / dt);
            frameCount = 0;
            dt -= 1.0f / updateRate;
        }

        if (iniciado)
        {
           
                if (act > max)
                {
                    max = act;
                }
                
                // This reads as (act < max && act < min) || min == 0. Here min = 0 means no
                // reading yet, so the first reading is always taken.
                if (act < max && act < min || min == 0)
                {
                    min = act;
                }

            // This is the midpoint of min and max, not a mean of all readings.
            ave = (min + max)/2;
        }

        FPS.text = "FPS: " + act;
        FPSAVE.text = "FPS AVE: " + ave;
        FPSMAX.text = "FPS MAX: " + max;
        FPSMIN.text = "FPS MIN: " + min;
    }
}
