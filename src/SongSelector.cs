/*
 * Drives the song screen. Start shows the saved star count for FirstSong, and Update recolors the
 * buttons and stars whenever StartBtn's color changes. Next plays a sound, fades the music out and
 * loads the "Game" scene, but only when unlocked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SongSelector : MonoBehaviour {
	public ScrollRect Scroll;
	public GameObject Loader;
	public Image LoadColor;
	public SpriteRenderer Fondo;
	public Image HomeBtn;
	public Image HomeIcon;
	public Image StartBtn;
	public Text StartText;
	public Image FacebookBtn;
	public Text FacebookText;
	public Text FacebookSeparator;
	public Image FacebookIcon;
	public Image Star1,Star2,Star3;
	public string FBID;
	public List<AudioClip> Sonidos;
	public Color Disabled;
	public string FirstSong;
	public AudioSource Musica;
	private bool BajarVolumen;
	/// <summary>
	/// Fade steps left: volume is v × 0.025, so 40 gives 1.0 and the fade reaches 0 after 40
	/// frames.
	/// </summary>
	float v = 40;

	
	void Start () {
		int N = ZDatabase.ReadEncInt(FirstSong,0);

		if(N==1){
			Star1.color = StartBtn.color;
		}else if(N==2){
			Star1.color = StartBtn.color;
			Star2.color = StartBtn.color;
		}else if(N==3){
			Star1.color = StartBtn.color;
			Star2.color = StartBtn.color;
			Star3.color = StartBtn.color;
		}else{
			// With no saved stars (0 or anything above 3), all three are drawn as faint white.
			Star1.color = new Color(1f,1f,1f,.196f);
			Star2.color = new Color(1f,1f,1f,.196f);
			Star3.color = new Color(1f,1f,1f,.196f);
		}
	}

	void Update () {
		if(BajarVolumen && v > 0){
			v--;
			Musica.volume = v*.025f;
		}
	// Restyling happens only when StartBtn's color differs from HomeBtn's, not every frame.
	if(HomeBtn.color != StartBtn.color){
			HomeBtn.color = StartBtn.color;
			HomeIcon.color = StartBtn.color;
			StartText.color = StartBtn.color;
			FacebookBtn.color = StartBtn.color;
			FacebookText.color = StartBtn.color;
			FacebookSeparator.color = StartBtn.color;
			FacebookIcon.color = StartBtn.color;

			// Stars here are read under the key named by the "Tabla" pref, where Start uses
			// FirstSong.
			int N = ZDatabase.ReadEncInt(PlayerPrefs.GetString("Tabla"),0);
			
			if(N==1){
				Star1.color = StartBtn.color;
			}else if(N==2){
				Star1.color = StartBtn.color;
				Star2.color = StartBtn.color;
			}else if(N==3){
				Star1.color = StartBtn.color;
				Star2.color = StartBtn.color;
				Star3.color = StartBtn.color;
			}else{
				Star1.color = new Color(1f,1f,1f,.196f);
				Star2.color = new Color(1f,1f,1f,.196f);
				Star3.color = new Color(1f,1f,1f,.196f);
			}
		}
	}
	public void Faceook(){
		GetComponent<AudioSource>().clip = Sonidos[2];
		GetComponent<AudioSource>().Play();
		Application.OpenURL("fb://profile/"+FBID);
	}
	public void Next(){
		// Nothing happens unless the "Desbloqueado" pref is 1.
		if(PlayerPrefs.GetInt("Desbloqueado") == 1){
			GetComponent<AudioSource>().clip = Sonidos[1];
			GetComponent<AudioSource>().Play();
			StartCoroutine(LoadGame());
			BajarVolumen = true;
		}
	}
	
	public IEnumerator LoadGame(){
		Loader.SetActive(true);
		yield return new WaitForSeconds (1);
		AsyncOperation async = Application.LoadLevelAsync ("Game");
		yield return async;
		
	}
	
}
