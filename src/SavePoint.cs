/*
 * Makes this object the current checkpoint when something enters it. The previous checkpoint turns
 * dark red, this one turns white, and Manager.startPosition moves here for respawns.
 */
using UnityEngine;

[System.Serializable]
public class SavePoint : MonoBehaviour
{
	public SavePoint() {}

	public void OnTriggerEnter()
	{
		// Re-entering the current checkpoint does nothing, so the sound does not replay.
		if (Manager.previousPoint != gameObject)
		{
			audio.Play();
			if ((bool)Manager.previousPoint)
			{
				Manager.previousPoint.renderer.material.color = new Color(0.5f, 0f, 0f);
			}
			Manager.previousPoint = gameObject;
			Manager.startPosition = transform.position;
			renderer.material.color = Color.white;
		}
	}

	public void Main() {}
}
