/*
 * Stretches the Barra bar as Musica plays: its width is this object's width times the played
 * fraction. For example, 30 s of a 120 s clip on a 400-wide parent gives 100. The height is fixed
 * at 20.
 */
using UnityEngine;
using UnityEngine.UI;

public class Progress : MonoBehaviour {

    public AudioSource Musica;
    public RectTransform Barra;

    float duracion;
    float progreso;
    float porcentaje;
    float tamano;
	// Use this for initialization
	void Start () {
        duracion = Musica.clip.length;
	}
	
	// Update is called once per frame
	void Update () {
        if (Musica.isPlaying)
        {
            progreso = Musica.time;
            porcentaje = ((Musica.time / duracion) * 100);
            tamano = ((GetComponent<RectTransform>().sizeDelta.x / 100) * porcentaje);
            Barra.sizeDelta = new Vector2(tamano, 20f);
        }
    }
}
