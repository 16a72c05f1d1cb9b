/*
 * Controls game speed and the game-over slowdown. Normal and Lento set music pitch and
 * Time.timeScale together. GameOver stops key generation and touch input and starts the slowdown
 * in Update, which ends by showing the over layout and an ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedGame : MonoBehaviour {
public AudioSource MusicaBack;
public AudioSource MusicaGame;
public GameObject KeyContainer;
public GameObject OverLayout;
public Touch TouchController;
public AdsController Ads;
bool gameo;
float tamano;


	public void Normal(){
		MusicaBack.pitch = 1;
		MusicaGame.pitch = 1;
		Time.timeScale = 1;
		foreach (Transform T in KeyContainer.transform) {
			T.GetComponent<Key>().Speed = 500;
		}
	}

	public void Lento(){
		MusicaBack.pitch = .7f;
		MusicaGame.pitch = .7f;
		Time.timeScale = .7f;
	}

	public void GameOver(){
		KeyContainer.GetComponent<Generador>().enabled = false;
		TouchController.enabled = false;
		gameo = true;
	}

	void Update () {
		// Pitch and time scale drop by 0.02 each frame until pitch falls below 0.03.
		if(gameo && MusicaBack.pitch > .03f){
			MusicaBack.pitch = MusicaBack.pitch -.02f;
			MusicaGame.pitch = MusicaGame.pitch -.02f;
			Time.timeScale = Time.timeScale -.02f;
		}else if(gameo && MusicaBack.pitch < .03f){
			gameo = false;
			MusicaBack.Stop();
			MusicaGame.Stop();
			Time.timeScale = 0;
			OverLayout.SetActive(true);
			// Time scale returns to 1 after the overlay appears; the keys are frozen through Speed
			// 0 instead.
			Time.timeScale = 1;
			foreach (Transform T in KeyContainer.transform) {
				T.GetComponent<Key>().Speed = 0;
			}
			Ads.Anuncio();
		}
	}

}
