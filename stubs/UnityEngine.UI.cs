// Stand-in for the Unity engine's UI components, as the game's scripts use them. No drawing.
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1;
		public CanvasRenderer canvasRenderer = new CanvasRenderer();
		float fadeTo, fadeSpeed;

		/// <summary>
		/// Fades the alpha to the target over the duration, on the frame loop.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			fadeTo = alpha;
			fadeSpeed = duration > 0 ? System.Math.Abs(alpha - canvasRenderer.GetAlpha()) / duration : float.MaxValue;
			if (!gameObject.activeInHierarchy)
				canvasRenderer.SetAlpha(alpha);
		}

		void Update()
		{
			float a = canvasRenderer.GetAlpha();
			float step = fadeSpeed * Time.deltaTime;
			if (a != fadeTo && fadeSpeed > 0)
				canvasRenderer.SetAlpha(System.Math.Abs(fadeTo - a) <= step ? fadeTo : a + System.Math.Sign(fadeTo - a) * step);
		}

		internal override Component Clone()
		{
			Image copy = (Image)base.Clone();
			copy.canvasRenderer = new CanvasRenderer();
			copy.canvasRenderer.SetAlpha(canvasRenderer.GetAlpha());
			return copy;
		}
	}

	public class CanvasRenderer
	{
		float alpha = 1;

		public void SetAlpha(float alpha)
		{
			this.alpha = alpha;
		}

		public float GetAlpha()
		{
			return alpha;
		}
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Slider : MonoBehaviour
	{
		public float value, minValue, maxValue = 1;
	}

	public class Scrollbar : MonoBehaviour
	{
		public float value;
	}
}
