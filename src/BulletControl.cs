/*
 * Makes a fired bullet ignore other bullets and trigger volumes, and plays the shot sound where it
 * spawns. The bullet is destroyed on its first collision or once no camera renders it.
 */
using UnityEngine;

[System.Serializable]
public class BulletControl : MonoBehaviour
{
	private RaycastHit hit;

	public LayerMask layerMask;

	public AudioClip shootSound;

	public BulletControl() {}

	public void Start()
	{
		GameObject[] gameObjectArray = GameObject.FindGameObjectsWithTag("bullet");
		int num = 0;
		GameObject[] gameObjectArray2 = gameObjectArray;
		int length = gameObjectArray2.Length;
		while (num < length)
		{
			// A bullet also carries the bullet tag itself, so its own collider is skipped here.
			if (gameObjectArray2[num] != gameObject)
			{
				Physics.IgnoreCollision(collider, gameObjectArray2[num].collider);
			}
			num++;
		}
		GameObject[] gameObjectArray3 = GameObject.FindGameObjectsWithTag("trigger");
		int num2 = 0;
		GameObject[] gameObjectArray4 = gameObjectArray3;
		int length2 = gameObjectArray4.Length;
		while (num2 < length2)
		{
			Physics.IgnoreCollision(collider, gameObjectArray4[num2].collider);
			num2++;
		}
		AudioSource.PlayClipAtPoint(shootSound, transform.position);
	}

	public void OnCollisionEnter()
	{
		Object.Destroy(gameObject);
	}

	public void OnBecameInvisible()
	{
		Object.Destroy(gameObject);
	}

	public void Main() {}
}
