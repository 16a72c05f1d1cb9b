// Stand-in for Unity's UI package (UnityEngine.UI): Image, Text, Slider and ScrollRect, holding
// the values the scripts set; ScrollRect glides its content with inertia until StopMovement.
using System;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Slider : MonoBehaviour
	{
		public float value;
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public Vector2 velocity;
		public float decelerationRate = 0.135f;

		public void StopMovement() { velocity = new Vector2(0, 0); }

		void Update()
		{
			if (velocity.x == 0 && velocity.y == 0) return;
			content.localPosition = content.localPosition + (Vector3)velocity * Time.unscaledDeltaTime;
			velocity = (Vector3)velocity * (float)Math.Pow(decelerationRate, Time.unscaledDeltaTime);
			if (Math.Abs(velocity.x) + Math.Abs(velocity.y) < 1) StopMovement();
		}
	}
}
