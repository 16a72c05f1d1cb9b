/*
 * A lane button that reacts to falling keys through 2D triggers. When a key enters, the button
 * takes the key's color, and the scoring system gets Acierto. While a key overlaps, a key counts
 * as touched once Acertado is true. On exit the button goes back to its disabled look, and an
 * untouched key resets the multiplier. The key named "KEY_0" is not scored; instead it starts the
 * song 0.25 s after it enters.
 */
using UnityEngine;
using System.Collections;

public class BtnInfo : MonoBehaviour {

	public int ScoreBtn;
	public bool debug;
	public float SpeedVel = 1;
	public GameObject Musica;
	public Color Coloreado;
	public Color BtnDisabled;
	public GameObject P;
	float ActualVel = 1;
	public GameObject S;
	public GameObject M;
	public bool Activo;
	public bool Acertado;
	public SistemaPuntuacion ScoreSystem;


	void Awake () {
		// Every BtnInfo in the scene zeroes these saved values on load, so each round starts from
		// a clean score.
		PlayerPrefs.SetInt("Score", 0);
		PlayerPrefs.SetInt("Multiplicador", 0);
		PlayerPrefs.SetInt("Conteo", 0);

	}

	void OnTriggerEnter2D(Collider2D col) {
		
		Coloreado = col.gameObject.GetComponent<UnityEngine.UI.Image>().color;
		// In debug mode, scored keys light the button by themselves after the 0.25 s delay in
		// Colorear.
		if(col.name != "KEY_0" && debug){ StartCoroutine(Colorear(gameObject, Coloreado));}
		Activo = true;
		// The isPlaying check stops the song from restarting if KEY_0 enters a trigger again.
		if(col.name == "KEY_0" && !Musica.GetComponent<AudioSource>().isPlaying){
			StartCoroutine(PlayMusic());
		}
		if(col.name != "KEY_0"){
			if(debug){ScoreSystem.Multiplicar(false);}
			ScoreSystem.Acierto(false);

		
		}
		
	}

	void OnTriggerStay2D(Collider2D col) {

		// In debug mode, points are added on every physics step that a scored key overlaps.
		if(col.name != "KEY_0" && debug){ ScoreSystem.SumarPuntos(false);}

		// Tocada is what keeps OnTriggerExit2D from resetting the multiplier, so it must be set
		// before the key leaves.
		if(!col.GetComponent<Key>().Tocada && Acertado){col.GetComponent<Key>().Tocada = true;}


	}



	void OnTriggerExit2D(Collider2D col)
	{
		Coloreado = BtnDisabled;
		Activo = false;
		Acertado = false;
		GetComponent<UnityEngine.UI.Image>().color = BtnDisabled;
		GetComponent<ParticleSystem>().startColor = BtnDisabled;
		GetComponent<ParticleSystem>().Stop();
		// A scored key leaving untouched calls ReiniciarMultiplicador, except in debug mode.
		if(col.name != "KEY_0" && !col.GetComponent<Key>().Tocada && !debug){ScoreSystem.ReiniciarMultiplicador();}
	}










	
	public IEnumerator Colorear(GameObject obj, Color c){

		yield return new WaitForSeconds(0.25f);
		obj.GetComponent<ParticleSystem>().Play();
		obj.GetComponent<UnityEngine.UI.Image>().color = c;
		obj.GetComponent<ParticleSystem>().startColor = c;

	}

	public IEnumerator PlayMusic(){

		yield return new WaitForSeconds(0.25f);
		Musica.GetComponent<AudioSource>().Play();
	}


	

}
