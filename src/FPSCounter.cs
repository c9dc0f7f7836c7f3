using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GUIText))]
public class FPSCounter : MonoBehaviour
{
	public float updateInterval;

	private float accum;

	private int frames;

	private float timeleft;

	public FPSCounter()
	{
		updateInterval = 0.5f;
		accum = 0f;
		frames = 0;
	}

	public void Start()
	{
		timeleft = updateInterval;
	}

	/// <summary>
	/// Averages the instantaneous frame rate over updateInterval seconds of real time, scaled by
	/// timeScale so it reads zero while paused.
	/// </summary>
	public void Update()
	{
		timeleft -= Time.unscaledDeltaTime;
		// While paused deltaTime is zero, and the frame adds zero.
		accum += Time.deltaTime > 0f ? Time.timeScale / Time.deltaTime : 0f;
		frames++;
		if (!(timeleft > 0f))
		{
			// Example: 30 frames at 60 fps and timeScale 1 accumulate 1800, which displays as
			// "60.00".
			guiText.text = "" + (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}

	public void Main() {}
}
