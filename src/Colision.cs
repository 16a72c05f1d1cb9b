/*
 * Destroys any object tagged "Key" when it leaves this trigger.
 */
using UnityEngine;

public class Colision : MonoBehaviour {

	void OnTriggerExit2D(Collider2D col) {
		
		
		if(col.tag == "Key"){
			Destroy(col.gameObject);

		}	
	}
}
