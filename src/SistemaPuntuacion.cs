/*
 * Scores a music round in one of two modes chosen by `test`: test mode shows the automatic score
 * in ScoreTotal, and the other mode shows the player's score summed from five BtnInfo buttons.
 * Touch reports player hits through Multiplicar and Acierto and misses through
 * ReiniciarMultiplicador, and the fourth miss calls SpeedGame.GameOver. Update watches the music:
 * once playback passes 99% and then stops, it starts Final or FinalTest once. Those coroutines
 * switch UI layers, light stars through Estrellas, and count the score up in step with the
 * ScoreFinal clip. Final also saves the best star count and reports to the game services.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class SistemaPuntuacion : MonoBehaviour {

	/// <summary>
	/// Selects which score and multiplier are shown, and whether the round ends with FinalTest or
	/// Final.
	/// </summary>
	public bool test;
	/// <summary>
	/// Hits per multiplier step: with 4, the 4th, 8th and 12th counted hits raise the multiplier to
	/// 2, 3 and 4.
	/// </summary>
	public int Dador = 4;
	/// <summary>
	/// Base points per hit; Touch multiplies it by MultiplicadorUsuario, and SumarPuntos uses it
	/// divided by 3.
	/// </summary>
	public int Equivalencia = 4;
	private int MultiplicadorTotal = 1;
	public int MultiplicadorUsuario = 1;
	public int Acertividad;
	public int ScoreTotal;
	public int ScoreUsuario;
	public List<BtnInfo> Botones;
	private int ConteoTotal;
	private int ConteoUsuario;
	private int AcertadosTotales;
	private int AcertadosUsuario;
	public Text Score;
	public Touch TouchSystem;
	public GameObject Multiplicador;
	public GameObject Musica;
	public GameObject Layer1,Layer2,Layer3,Layer4;
	public GameObject ScoreFinal;
	public GameObject ScoreDebug;
	public GameObject Estrella1,Estrella2,Estrella3;
	public Color ColorEstrellas;
	/// <summary>
	/// Set once playback passes 99%, so the end sequence waits for music that stopped after nearly
	/// finishing, not music that has not started.
	/// </summary>
	bool CasiTerminado;
	/// <summary>
	/// Latched on the fourth miss so later misses no longer vibrate, flash or count.
	/// </summary>
	bool GameO;
	/// <summary>
	/// Miss count; decides game over at 4 and the number of stars at the end.
	/// </summary>
	int Perdidos;


	void Update () {
		if(!CasiTerminado){
			// Progress as a percentage of clip length, read every frame until the flag is set.
			float Porcentaje = Musica.GetComponent<AudioSource>().time / Musica.GetComponent<AudioSource>().clip.length * 100;
			if(Porcentaje > 99){
				CasiTerminado = true;
			}
		}
		if(test){
			Score.text = "Score: " + ScoreTotal;
		}
		if(!test){
			// The player score is rebuilt each frame from the five buttons' running ScoreBtn
			// totals, so Botones needs at least five entries.
			ScoreUsuario = Botones[0].ScoreBtn + Botones[1].ScoreBtn + Botones[2].ScoreBtn + Botones[3].ScoreBtn + Botones[4].ScoreBtn;
			Score.text = "Score: " + ScoreUsuario;
		}
		if(!Musica.GetComponent<AudioSource>().isPlaying && CasiTerminado){
			// Cleared before the coroutine starts so the end sequence runs only once.
			CasiTerminado = false;
			if(test){
				StartCoroutine(FinalTest());
			}else{
				StartCoroutine(Final());
			}
		}

	}

	public void Acierto(bool user){
		if(user){
			AcertadosUsuario ++;
		}else{
			AcertadosTotales ++;
		}
		// The product is integer-divided before rounding: 7 player hits against 9 counted in
		// AcertadosTotales gives 700 / 9 = 77.
		Acertividad = Mathf.RoundToInt((AcertadosUsuario * 100)/(AcertadosTotales));
	}
	public void SumarPuntos(bool user){
		if(!user){
			// Equivalencia/3 is integer division, so with 4 each call adds MultiplicadorTotal × 1;
			// with a multiplier of 3 the score grows by 3.
			ScoreTotal = Mathf.RoundToInt(((MultiplicadorTotal * (Equivalencia/3)) +  ScoreTotal));
		}
	}
	public void Multiplicar(bool user){
		if(!user){
			ConteoTotal++;
			// Counts are never reset, so each step falls on the next multiple of Dador.
			if(ConteoTotal % Dador == 0){
				MultiplicadorTotal++;
				if(test){
					Multiplicador.GetComponent<Text>().text = "X" + MultiplicadorTotal;
					iTween.PunchScale(Multiplicador,new Vector3 (2,2,2),1);
				}
			}
		}else{
			ConteoUsuario ++;
			if(ConteoUsuario % Dador == 0){
				MultiplicadorUsuario ++;
				// The label only shows the multiplier of the mode being displayed.
				if(!test){
					Multiplicador.GetComponent<Text>().text = "X" + MultiplicadorUsuario;
					iTween.PunchScale(Multiplicador,new Vector3 (2,2,2),1);
				}
			}
		}
	}
	/// <summary>
	/// Called on a miss. ConteoUsuario is kept, so after a reset the next multiplier rise still
	/// comes at the next multiple of Dador.
	/// </summary>
	public void ReiniciarMultiplicador(){
		MultiplicadorUsuario = 1;
		if(!test && !GameO){
			Handheld.Vibrate ();
			StartCoroutine(Bad());

			Multiplicador.GetComponent<Text>().text = "X" + MultiplicadorUsuario;
			Perdidos ++;

			// The fourth miss ends the game; GameO then blocks this branch for the rest of the
			// round.
			if(Perdidos == 4){
				GameO = true;
				GameObject.Find("_Speed Controller").GetComponent<SpeedGame>().GameOver();	
			}
		}
	}
	/// <summary>
	/// Flickers the camera's chromatic aberration between 30 and -30 every 0.02 s, nine settings in
	/// all, then leaves it at -1.
	/// </summary>
	IEnumerator Bad(){
		GameObject cam = GameObject.Find("Main Camera");
		cam.GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>().chromaticAberration.amount = 30;
		yield return new WaitForSeconds (.02f);
		cam.GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>().chromaticAberration.amount = -30;
		yield return new WaitForSeconds (.02f);
		cam.GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>().chromaticAberration.amount = 30;
		yield return new WaitForSeconds (.02f);
		cam.GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>().chromaticAberration.amount = -30;
		yield return new WaitForSeconds (.02f);
		cam.GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>().chromaticAberration.amount = 30;
		yield return new WaitForSeconds (.02f);
		cam.GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>().chromaticAberration.amount = -30;
		yield return new WaitForSeconds (.02f);
		cam.GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>().chromaticAberration.amount = 30;
		yield return new WaitForSeconds (.02f);
		cam.GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>().chromaticAberration.amount = -30;
		yield return new WaitForSeconds (.02f);
		cam.GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>().chromaticAberration.amount = 30;
		yield return new WaitForSeconds (.02f);
		cam.GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>().chromaticAberration.amount = -1;
	}
	IEnumerator Estrellas(){
		yield return new WaitForSeconds (.5f);
		// Test mode lights all three stars regardless of misses.
		if(test){

			Estrella1.GetComponent<AudioSource>().Play();
			Estrella1.GetComponent<Image>().color = ColorEstrellas;
			iTween.PunchScale(Estrella1,new Vector3 (1.2f,1.2f,1.2f),.7f);
			yield return new WaitForSeconds (.7f);
			Estrella2.GetComponent<AudioSource>().Play();
			Estrella2.GetComponent<Image>().color = ColorEstrellas;
			iTween.PunchScale(Estrella2,new Vector3 (1.2f,1.2f,1.2f),.7f);
			yield return new WaitForSeconds (.7f);
			Estrella3.GetComponent<AudioSource>().Play();
			Estrella3.GetComponent<Image>().color = ColorEstrellas;
			iTween.PunchScale(Estrella3,new Vector3 (1.2f,1.2f,1.2f),1);

		}else{

			// Stars follow the miss count: every finished round lights star 1, at most one miss
			// also lights star 2, none also lights star 3. They light in turn, 0.7 s apart.
			Estrella1.GetComponent<AudioSource>().Play();
			Estrella1.GetComponent<Image>().color = ColorEstrellas;
			iTween.PunchScale(Estrella1,new Vector3 (1.2f,1.2f,1.2f),.7f);
			yield return new WaitForSeconds (.7f);
			if(Perdidos <= 1){
				Estrella2.GetComponent<AudioSource>().Play();
				Estrella2.GetComponent<Image>().color = ColorEstrellas;
				iTween.PunchScale(Estrella2,new Vector3 (1.2f,1.2f,1.2f),.7f);
				yield return new WaitForSeconds (.7f);
			}
			if(Perdidos == 0){
				Estrella3.GetComponent<AudioSource>().Play();
				Estrella3.GetComponent<Image>().color = ColorEstrellas;
				iTween.PunchScale(Estrella3,new Vector3 (1.2f,1.2f,1.2f),.7f);
			}

		}
	}
	IEnumerator FinalTest(){
		// Both end sequences wait 5 s, then hide layers 1 and 2 and show 3 and 4, then hide 4 two
		// seconds later.
		yield return new WaitForSeconds (5);
		Layer1.SetActive(false);
		Layer2.SetActive(false);
		Layer3.SetActive(true);
		Layer4.SetActive(true);
		yield return new WaitForSeconds (2);
		Layer4.SetActive(false);
		int Puntos =0;
		// PuntosPorMuestra is points per audio sample, so the counter reaches the full score when the
		// count-up clip ends. For example, 44100 samples and a score of 8820 give 0.2.
		float Muestras = ScoreFinal.GetComponent<AudioSource>().clip.samples;
		float PuntosPorMuestra = ScoreTotal/Muestras;
		StartCoroutine(Estrellas());
		yield return new WaitForSeconds (2.5f);
		ScoreFinal.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (.01f);
		// Polls every 0.005 s while the clip plays, padding to 8 digits, so 8820 shows as
		// "00008820".
		while(ScoreFinal.GetComponent<AudioSource>().isPlaying){
			Puntos = Mathf.RoundToInt(ScoreFinal.GetComponent<AudioSource>().timeSamples * PuntosPorMuestra);
			string Texto = Puntos.ToString();
			while(Texto.Length < 8){
				Texto = "0"+ Texto;
			}
			ScoreFinal.GetComponent<Text>().text = "Score: " + Texto;
			yield return new WaitForSeconds (.005f);
		}
		// After the clip stops, the exact total is shown, because the last polled sample may fall
		// short of the end.
		string TextoFinal = ScoreTotal.ToString();
		while(TextoFinal.Length < 8){
			TextoFinal = "0"+ TextoFinal;
		}
		ScoreFinal.GetComponent<Text>().text = "Score: " + TextoFinal;

	}
	IEnumerator Final(){
		yield return new WaitForSeconds (5);
		Layer1.SetActive(false);
		Layer2.SetActive(false);
		Layer3.SetActive(true);
		Layer4.SetActive(true);
		yield return new WaitForSeconds (2);
		Layer4.SetActive(false);
		iTween.PunchScale(Layer3,new Vector3 (1.2f,1.2f,1.2f),.5f);
		int Puntos =0;
		float Muestras = ScoreFinal.GetComponent<AudioSource>().clip.samples;
		// ScoreUsuario is an int divided by a float, so this is float division and no points are
		// lost to truncation.
		float PuntosPorMuestra = ScoreUsuario/Muestras;
		StartCoroutine(Estrellas());

		// The waits line up the save with the star animation: 1, 1.7 or 2.4 s for one, two or
		// three stars. The best star count is stored under the key named by the "Tabla" pref.
		if(Perdidos >= 2){
			yield return new WaitForSeconds (1);
			// Max keeps a better star count saved by an earlier round of the same song.
			ZDatabase.WriteEnc(PlayerPrefs.GetString("Tabla"),Mathf.Max(1, ZDatabase.ReadEncInt(PlayerPrefs.GetString("Tabla"),0)));

		}
		if(Perdidos == 1){
			yield return new WaitForSeconds (1.7f);
			ZDatabase.WriteEnc(PlayerPrefs.GetString("Tabla"),Mathf.Max(2, ZDatabase.ReadEncInt(PlayerPrefs.GetString("Tabla"),0)));
		}
		if(Perdidos == 0){
			yield return new WaitForSeconds (2.4f);
			// Three stars is the highest value, so it is written without comparing.
			ZDatabase.WriteEnc(PlayerPrefs.GetString("Tabla"),3);
		}

		// The value "false" in these prefs means this song has no achievement or leaderboard to
		// report.
		if(PlayerPrefs.GetString("Logro") != "false"){
			Singleton<UM_GameServiceManager>.Instance.UnlockAchievement(PlayerPrefs.GetString("Logro"));
		}
		if(PlayerPrefs.GetString("Tabla") != "false"){
			Singleton<UM_GameServiceManager>.Instance.SubmitScore(PlayerPrefs.GetString("Tabla"), ScoreUsuario);
		}


		// The count-up starts only after the save wait above, so it follows the stars.
		ScoreFinal.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (.01f);
		while(ScoreFinal.GetComponent<AudioSource>().isPlaying){
			Puntos = Mathf.RoundToInt(ScoreFinal.GetComponent<AudioSource>().timeSamples * PuntosPorMuestra);
			string Texto = Puntos.ToString();
			while(Texto.Length < 8){
				Texto = "0"+ Texto;
			}
			ScoreFinal.GetComponent<Text>().text = "Score: " + Texto;
			yield return new WaitForSeconds (.005f);
		}
		string TextoFinal = ScoreUsuario.ToString();
		while(TextoFinal.Length < 8){
			TextoFinal = "0"+ TextoFinal;
		}
		ScoreFinal.GetComponent<Text>().text = "Score: " + TextoFinal;
	}

}
