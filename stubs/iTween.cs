// Small working replacement for iTween's PunchScale: the object's scale is punched by the amount
// and settles back over the time given, leaving it as it was.
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 scale, amount;
	float duration, elapsed;

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween == null)
		{
			tween = target.AddComponent<iTween>();
			tween.scale = target.transform.localScale;
		}
		tween.amount = amount;
		tween.duration = time;
		tween.elapsed = 0;
		tween.enabled = true;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed >= duration)
		{
			transform.localScale = scale;
			enabled = false;
			return;
		}
		float t = elapsed / duration;
		transform.localScale = scale + amount * (Mathf.Sin(t * Mathf.PI * 4) * (1 - t));
	}
}
