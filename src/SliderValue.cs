/*
 * Sets this object's Slider to the saved "Graficos" value, when one exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderValue : MonoBehaviour {


	void Start () {
		if(PlayerPrefs.HasKey("Graficos")){
			GetComponent<Slider>().value = PlayerPrefs.GetInt("Graficos");
		}
	}
}
