/*
 * Moves a spawned key down at Speed local units per second and keeps it unrotated.
 */
using UnityEngine;

public class Key : MonoBehaviour {

	public ParticleSystem Particulas;
	public bool Tocada;
	public float Speed = 500;
	public UnityEngine.UI.Image Degradado;

	RectTransform pos;

	void Start () {
		pos = GetComponent<RectTransform>();
		// Start runs after Generador has set the clone's color and activated it, so the particles
		// and gradient take the lane color.
		Particulas.startColor = GetComponent<UnityEngine.UI.Image>().color;
		Degradado.color = GetComponent<UnityEngine.UI.Image>().color;
	
	}
	
	// Update is called once per frame
	void Update () {

		pos.localPosition = new Vector3(pos.localPosition.x, pos.localPosition.y - (Speed * Time.deltaTime), pos.localPosition.z);
		GetComponent<RectTransform>().rotation = Quaternion.identity ;
	
	}
}
