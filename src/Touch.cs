/*
 * Turns player input into hits and misses on five buttons. When the "SController" pref is 0,
 * touches are raycast onto objects tagged "Botones". Otherwise PitchTracker's Botones flags are
 * read, and a change in a button's state is treated like a press or a release. A press on an
 * active button lights it, calls SistemaPuntuacion's Multiplicar and Acierto, and adds points to
 * its BtnInfo. A touch press on an inactive button calls ReiniciarMultiplicador as a miss. Holding
 * an active button keeps adding points every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class Touch : MonoBehaviour {

	public bool debug = true;
	/// <summary>
	/// Last seen controller state per button, used to detect press and release edges.
	/// </summary>
	bool[] BtnStatus = new bool[5];
	public bool controller;

	private Vector3 touchPosWorld;
	public Color Desactivado;
	public GameObject Multiplica;
	public SistemaPuntuacion ScoreSystem;
	public PitchTracker SonifyController;
	public GameObject[] Botones;
	
	private int Toques;
	/// <summary>
	/// Maps each finger to the button it first touched, so the release dims that same button even
	/// if the finger has moved.
	/// </summary>
	private Dictionary<int, GameObject> Objetos = new Dictionary<int, GameObject>();
	
	void Update () {
		if(!Convert.ToBoolean(PlayerPrefs.GetInt("SController",0))){
			if (Input.touches.Length == 0) {
				return;
			}
			
			
			foreach (UnityEngine.Touch Toque in Input.touches) {
				if (Toque.phase == TouchPhase.Began) {
					touchPosWorld = Camera.main.ScreenToWorldPoint(Toque.position);
					Vector2 touchPosWorld2D = new Vector2 (touchPosWorld.x, touchPosWorld.y);
					RaycastHit2D Raycast = Physics2D.Raycast (touchPosWorld2D, Camera.main.transform.forward);
					// A finger is registered only once, on its first hit of a tagged object.
					if(Raycast.transform != null && Raycast.transform.gameObject.tag == "Botones" && !Objetos.ContainsKey(Toque.fingerId)){
						GameObject Boton = Raycast.transform.gameObject;
						Objetos.Add(Toque.fingerId, Boton);
						if(Boton.GetComponent<BtnInfo>().Activo){
							Boton.GetComponent<ParticleSystem>().Play();
							Boton.GetComponent<Image>().color = Boton.GetComponent<BtnInfo>().Coloreado;
							Boton.GetComponent<ParticleSystem>().startColor = Boton.GetComponent<BtnInfo>().Coloreado;
							Boton.GetComponent<BtnInfo>().Acertado = true;
							ScoreSystem.Multiplicar(true);
							ScoreSystem.Acierto(true);
							// Points added are multiplier × Equivalencia, read after Multiplicar
							// has run: multiplier 2 and Equivalencia 4 add 8.
							Boton.GetComponent<BtnInfo>().ScoreBtn = (ScoreSystem.MultiplicadorUsuario * ScoreSystem.Equivalencia) + Boton.GetComponent<BtnInfo>().ScoreBtn;
						}else{
						// Touching a button that is not active counts as a miss.
						ScoreSystem.ReiniciarMultiplicador();
						}
					}
				}

				
				// Held touches add points on every frame they are over an active button, whichever
				// button that is.
				if(Toque.phase == TouchPhase.Moved || Toque.phase == TouchPhase.Stationary)
				{
					touchPosWorld = Camera.main.ScreenToWorldPoint(Toque.position);
					Vector2 touchPosWorld2D = new Vector2 (touchPosWorld.x, touchPosWorld.y);
					RaycastHit2D Raycast = Physics2D.Raycast (touchPosWorld2D, Camera.main.transform.forward);
					if(Raycast.transform != null && Raycast.transform.gameObject.tag == "Botones"){
						GameObject Boton = Raycast.transform.gameObject;
						if(Boton.GetComponent<BtnInfo>().Activo){
							Boton.GetComponent<BtnInfo>().ScoreBtn = (ScoreSystem.MultiplicadorUsuario * ScoreSystem.Equivalencia) + Boton.GetComponent<BtnInfo>().ScoreBtn;
							if(Boton.GetComponent<Image>().color != Boton.GetComponent<BtnInfo>().Coloreado){
								Boton.GetComponent<Image>().color = Boton.GetComponent<BtnInfo>().Coloreado;
								Boton.GetComponent<ParticleSystem>().startColor = Boton.GetComponent<BtnInfo>().Coloreado;
							}
						}
					}
				}
				
				
				// A touch that never landed on a tagged button has no entry, so nothing is dimmed.
				if(Toque.phase == TouchPhase.Ended || Toque.phase == TouchPhase.Canceled)
				{
					if(Objetos.ContainsKey(Toque.fingerId)){
						FinalizarTouch (Objetos[Toque.fingerId]);
						Objetos.Remove (Toque.fingerId);
					}
				}
			}
		}else{
			// For each of the five buttons: a new press scores and lights it, a held press keeps
			// scoring, and a release dims it.
			for(int i=0; i<=4; i++){
				if(SonifyController.Botones[i] && SonifyController.Botones[i] != BtnStatus[i]){
					BtnStatus[i] = SonifyController.Botones[i];
					// In controller mode a button lights on a press whether or not it is active,
					// and a press on an inactive button is not a miss.
					Botones[i].GetComponent<ParticleSystem>().Play();
					Botones[i].GetComponent<Image>().color = Botones[i].GetComponent<BtnInfo>().Coloreado;
					Botones[i].GetComponent<ParticleSystem>().startColor = Botones[i].GetComponent<BtnInfo>().Coloreado;
					if(Botones[i].GetComponent<BtnInfo>().Activo){
						Botones[i].GetComponent<BtnInfo>().Acertado = true;
						ScoreSystem.Multiplicar(true);
						ScoreSystem.Acierto(true);
						Botones[i].GetComponent<BtnInfo>().ScoreBtn = (ScoreSystem.MultiplicadorUsuario * ScoreSystem.Equivalencia) + Botones[i].GetComponent<BtnInfo>().ScoreBtn;
					}
				}
				else if(SonifyController.Botones[i] && SonifyController.Botones[i] == BtnStatus[i]){
					if(Botones[i].GetComponent<BtnInfo>().Activo){
						Botones[i].GetComponent<BtnInfo>().ScoreBtn = (ScoreSystem.MultiplicadorUsuario * ScoreSystem.Equivalencia) + Botones[i].GetComponent<BtnInfo>().ScoreBtn;
						if(Botones[i].GetComponent<Image>().color != Botones[i].GetComponent<BtnInfo>().Coloreado){
							Botones[i].GetComponent<Image>().color = Botones[i].GetComponent<BtnInfo>().Coloreado;
							Botones[i].GetComponent<ParticleSystem>().startColor = Botones[i].GetComponent<BtnInfo>().Coloreado;
						}
					}
				}
				else if(!SonifyController.Botones[i] && SonifyController.Botones[i] != BtnStatus[i] ){
					BtnStatus[i] = SonifyController.Botones[i];
					Botones[i].GetComponent<Image>().color = Desactivado;
					Botones[i].GetComponent<ParticleSystem>().Stop();
				}
			}
		}
	}
	
	public void FinalizarTouch(GameObject objeto){
		objeto.GetComponent<Image>().color = Desactivado;
		objeto.GetComponent<ParticleSystem>().Stop();
	}

	void Awake(){
		// This field is read from ZDatabase, while Update reads the "SController" value from
		// PlayerPrefs.
		controller = ZDatabase.ReadEncBool("SController", false);
	}
	void Start(){
		if(debug){
			GetComponent<AudioSource>().Play();
		}
	}
}
