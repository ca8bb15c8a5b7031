[System.Serializable]
public class dissapear : UnityEngine.MonoBehaviour
{
	public bool up = false;
	public UnityEngine.Transform zeSelector;
	public dissapear()
	{
	}
	public virtual void  Start()
	{
			float a = 0.2f;
			UnityEngine.Color b = zeSelector.renderer.material.color;
			float w;
			// The struct copy is edited and assigned back because Color is a value type.
			b.a = w = a;
			UnityEngine.Color x;
			(zeSelector.renderer.material.color) = x = b;
			up = true;
	}
	/// <summary>
	/// Restarts the pulse from a faint 0.2 alpha on the way up.
	/// </summary>
	public virtual void  SelectorReset()
	{
			float a = 0.2f;
			UnityEngine.Color b = zeSelector.renderer.material.color;
			float w;
			b.a = w = a;
			UnityEngine.Color x;
			(zeSelector.renderer.material.color) = x = b;
			up = true;
	}
	public virtual void  Update()
	{
			if (up == true) {
				// One frame can overshoot slightly past 0.7; the flip then happens on the same
				// frame.
				if (zeSelector.renderer.material.color.a < 0.7f) {
					float a = zeSelector.renderer.material.color.a + 0.4f * UnityEngine.Time.deltaTime;
					UnityEngine.Color b = zeSelector.renderer.material.color;
					float c;
					b.a = c = a;
					UnityEngine.Color d;
					(zeSelector.renderer.material.color) = d = b;
				}
				if (zeSelector.renderer.material.color.a > 0.7f) {
					up = false;
				}
			} else {
				// Falls faster than it rises: from 0.7 to 0.1 takes about 0.86 seconds, the rise
				// from 0.2 takes 1.25.
				float e = zeSelector.renderer.material.color.a - 0.7f * UnityEngine.Time.deltaTime;
				UnityEngine.Color f = zeSelector.renderer.material.color;
				float g;
				f.a = g = e;
				UnityEngine.Color h;
				(zeSelector.renderer.material.color) = h = f;
				if (zeSelector.renderer.material.color.a < 0.1f) {
					up = true;
				}
			}
	}
	public virtual void  Main()
	{
	}
}
