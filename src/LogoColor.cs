/*
 * Each frame, copies the particle system's start color onto this object's UI Image.
 */
using UnityEngine;

public class LogoColor : MonoBehaviour {

    public ParticleSystem part;

    void Update()
    {
        GetComponent<UnityEngine.UI.Image>().color = part.startColor;
    } }
