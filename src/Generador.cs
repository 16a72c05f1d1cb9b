/*
 * Turns each "MusicShots" Koreographer event into a falling key. Each event picks a lane that
 * differs from the previous one and is not busy. It clones that lane's template under Destino,
 * then marks the lane busy for a short time. The first key is transparent and named KEY_0, so it
 * only starts the music. The second event starts this object's audio after 1.5 s. Each key's float
 * payload sets its length for hold notes.
 */
using UnityEngine;
using UnityEngine.UI;
using SonicBloom.Koreo;
using SonicBloom.Koreo.Players;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Generador : MonoBehaviour {

	public GameObject Destino;
	public List<Color> Colores;
	public List<GameObject> Padres;
	/// <summary>
	/// Lanes whose last key is still within its busy time. Desactivar removes each entry again.
	/// </summary>
	public List<int> activos;
	public Color Transp;
	GameObject clon;
	/// <summary>
	/// Count of spawned keys, used for the name "KEY_n". An event that returns early does not
	/// advance it.
	/// </summary>
	int nombre;
	int ultimoCarril= -1;


	void Start()
	{
		

		Koreographer.Instance.RegisterForEvents("MusicShots", GenerarTecla);
		
	}
	


	void GenerarTecla(KoreographyEvent koreoEvent)
	{

		if(nombre == 1){
			StartCoroutine(Conteo());
		}
		float ext = koreoEvent.GetFloatValue();


		float tiempo = ext;
		int carril;
		// Random.Range with ints excludes 5, so the lane is 0 to 4. The lane must differ from the
		// previous one and not be busy. This loops until one qualifies, and Padres and Colores
		// need five entries. With every lane busy or the previous one, the event gets no key.
		if(Enumerable.Range(0, 5).All(l => l == ultimoCarril || activos.Contains(l))){
			return;
		}
		do
		{
			carril = UnityEngine.Random.Range (0, 5);
		}
		
		while (ultimoCarril == carril || activos.Contains(carril));

		ultimoCarril = carril;
		activos.Add(carril);
		if(nombre == 0){
			clon = Instantiate(Padres[carril]);
			clon.GetComponent<Image>().color = Transp;
			clon.name = "KEY_" + nombre;
			clon.transform.SetParent(Destino.transform);
			clon.GetComponent<RectTransform>().position = Padres[carril].GetComponent<RectTransform>().position;
			clon.GetComponent<RectTransform>().localScale = new Vector3 (1,1,1);
		} else {
			clon = Instantiate(Padres[carril]);
			clon.GetComponent<Image>().color = Colores[carril];
			clon.name = "KEY_" + nombre;
			clon.transform.SetParent(Destino.transform);
			clon.GetComponent<RectTransform>().position = Padres[carril].GetComponent<RectTransform>().position;
			clon.GetComponent<RectTransform>().localScale = new Vector3 (1,1,1);
		}
			// A positive payload makes a hold key: the height is payload × 480, so 0.5 gives 240
			// units. The collider takes the same size and is shifted up by half, 120, to cover the
			// stretched image.
			if(ext > 0){
			ext = ext * 480;
			
			clon.GetComponent<RectTransform>().sizeDelta = new Vector2 (136,ext);
				clon.GetComponent<BoxCollider2D>().size = new Vector2(136,ext);
				clon.GetComponent<BoxCollider2D>().offset = new Vector2(0,ext/2);
				
				
		}
			clon.SetActive(true);
			nombre++;
			StartCoroutine(Desactivar(carril, tiempo));
		}
	IEnumerator Conteo(){
		
		yield return new WaitForSeconds(1.5f);
		this.GetComponent<AudioSource>().Play();
		
	}
	/// <summary>
	/// Lane busy time is the payload when it is above 0.5, otherwise 0.4 s. Examples: 0.8 gives 0.8
	/// s, while 0.3 and 0.5 both give 0.4 s.
	/// </summary>
	IEnumerator Desactivar(int carril, float time){ 
		float t = 0.5f;
		if(time > t){
			t = time;
		} else{
			t = 0.4f;
		}
		yield return new WaitForSeconds(t);
		activos.Remove(carril);
		
	}
}
