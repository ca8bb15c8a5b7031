/// <summary>
/// Pulses the transparency of zeSelector's material: alpha climbs from 0.2 at 0.4 per second until
/// it passes 0.7, then falls at 0.7 per second until below 0.1, and repeats. Start and
/// SelectorReset both restart the climb from 0.2.
/// </summary>
[System.Serializable]
public class dissapear : UnityEngine.MonoBehaviour
{
	public bool up = false;
	public UnityEngine.Transform zeSelector;
	public virtual void  Start()
	{
			UnityEngine.Color b = zeSelector.renderer.material.color;
			b.a = 0.2f;
			zeSelector.renderer.material.color = b;
			up = true;
	}
	public virtual void  SelectorReset()
	{
			UnityEngine.Color b = zeSelector.renderer.material.color;
			b.a = 0.2f;
			zeSelector.renderer.material.color = b;
			up = true;
	}
	public virtual void  Update()
	{
			if (up == true) {
				if (zeSelector.renderer.material.color.a < 0.7f) {
					float a = zeSelector.renderer.material.color.a + 0.4f * UnityEngine.Time.deltaTime;
					UnityEngine.Color b = zeSelector.renderer.material.color;
					b.a = a;
					zeSelector.renderer.material.color = b;
				}
				// The last rising step can overshoot 0.7 slightly; once alpha is above it, the
				// direction flips to fading.
				if (zeSelector.renderer.material.color.a > 0.7f) {
					up = false;
				}
			} else {
				// At 60 frames per second this removes about 0.012 alpha each frame.
				float e = zeSelector.renderer.material.color.a - 0.7f * UnityEngine.Time.deltaTime;
				UnityEngine.Color f = zeSelector.renderer.material.color;
				f.a = e;
				zeSelector.renderer.material.color = f;
				if (zeSelector.renderer.material.color.a < 0.1f) {
					up = true;
				}
			}
	}
	public virtual void  Main()
	{
	}
}
