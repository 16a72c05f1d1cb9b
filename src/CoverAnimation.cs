/*
 * Drives one album cover in a horizontal song carousel. Each frame, the cover's size and preview
 * volume shrink with its distance from the center. When its width passes 675, it becomes the
 * current song. It plays a preview from 80 s, shows its artist text, passes itself to SongSelector
 * and writes the selection to PlayerPrefs. Dropping back under 675 stops the preview. Locked
 * covers save only their lock state, and the start button is dimmed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoverAnimation : MonoBehaviour {

	public bool FirstSong;
	public AudioClip Rola;
	public string Facebook;
	public string FBID;
	
	public Color ColorAlbum;


	public int Song;
	public Sprite Unlock;
	public bool Desbloqueable;
	public GameObject LastSong;
	bool actual;
	public string Tabla = "false";
	/// <summary>
	/// 1 when the cover is playable, either because it is unlockable (it then shows the Unlock
	/// sprite) or because it is the first song.
	/// </summary>
	int Des = 0;
	int velocidad = 3;
	public string Logro = "false";

	void Awake(){

		GetComponent<AudioSource>().clip = Rola;

		int scoreRola = ZDatabase.ReadEncInt(LastSong.GetComponent<CoverAnimation>().Tabla,0);

			if(Desbloqueable){
				GetComponent<Image>().sprite = Unlock;
				Des = 1;
			}
			
			if(FirstSong){Des = 1;}
			
	}
	// Update is called once per frame
	void Update () {



		if(GetComponent<RectTransform>().sizeDelta.x > 675 && actual == false){
			actual = true;

			GetComponent<AudioSource>().time = 80f;
			GetComponent<AudioSource>().Play();
			GameObject.Find("Artista").GetComponent<UnityEngine.UI.Text>().text = Facebook;
			GameObject.Find("UI").GetComponent<SongSelector>().FBID =  FBID;
			GameObject.Find("UI").GetComponent<SongSelector>().Musica =  GetComponent<AudioSource>();

			// Only playable covers (Des 1) write Song, Tabla and Logro. A locked cover writes just
			// Desbloqueado, so the last playable song's settings stay saved.
			if(Des == 1){
				GameObject.Find("StartBtn").GetComponent<UnityEngine.UI.Image>().color = ColorAlbum;
				PlayerPrefs.SetInt("Song", Song);
				PlayerPrefs.SetString("Tabla", Tabla);
				PlayerPrefs.SetString("Logro", Logro);
				PlayerPrefs.SetInt("Desbloqueado",Des);
			} else{
				PlayerPrefs.SetInt("Desbloqueado",Des);
				GameObject.Find("StartBtn").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0.196f);
			}	

		}

		if(GetComponent<RectTransform>().sizeDelta.x < 675 && actual == true){
			actual = false;
			GetComponent<AudioSource>().Stop();
		}


		
		// Scrolling stops while this cover is within one unit of the center, so the carousel
		// settles on it.
		if(this.transform.position.x >= -1 && this.transform.position.x <= 1){
					GameObject.Find("ScrollRect").GetComponent<ScrollRect>().StopMovement();

				}

		if(this.transform.position.x < -0.1f){
			if(GetComponent<RectTransform>().sizeDelta.x >= 600){
				// Size is 750 minus three times the rounded distance, with the sign flipped for
				// the left side. Example: x = -20 gives 750 - 60 = 690 and volume 40/100 = 0.4.
				// Between -0.1 and 0.1 neither branch runs, so the size stays as it was.
				float tamaño = 750 - -Mathf.Round(this.transform.position.x * velocidad);
				float Volumen = 100 - -Mathf.Round(this.transform.position.x * velocidad);

				// Results below 600 become 600, so the width check above keeps passing. Results
				// above 745 snap to the full 750, so a centered cover can pass the 675 threshold.
				if(tamaño < 600f){tamaño = 600;} else if(tamaño >745){tamaño = 750;}
				
				GetComponent<AudioSource>().volume = Volumen / 100;
				GetComponent<RectTransform>().sizeDelta = new Vector2(tamaño, tamaño);

		}	
	}

		if(this.transform.position.x > 0.1f){
			if(GetComponent<RectTransform>().sizeDelta.x >= 600){
				float tamaño = 750 - Mathf.Round(this.transform.position.x * velocidad);
				float Volumen = 100 - Mathf.Round(this.transform.position.x * velocidad);
				
				if(tamaño < 600f){tamaño = 600;} else if(tamaño >745){tamaño = 750;}
				
				GetComponent<AudioSource>().volume = Volumen / 100;
				GetComponent<RectTransform>().sizeDelta = new Vector2(tamaño, tamaño);
				
				
			}
		}
	}
}
