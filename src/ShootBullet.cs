/*
 * Spawns an enemy bullet at the given pose and pushes it forward by bulletSpeed. It also makes the
 * bullet ignore every object tagged enemy, so enemies are not hit by their own shots.
 */
using UnityEngine;

[System.Serializable]
public class ShootBullet : MonoBehaviour
{
	public GameObject bullet;

	public float bulletSpeed;

	public ShootBullet()
	{
		bulletSpeed = 50f;
	}

	public void Shoot(Vector3 bulletPosition, Quaternion bulletRotation)
	{
		GameObject newBullet = (GameObject)Object.Instantiate(bullet, bulletPosition, bulletRotation);
		newBullet.rigidbody.AddRelativeForce(Vector3.forward * bulletSpeed);
		// Only enemies that exist at the moment of the shot are excluded.
		GameObject[] gameObjectArray = GameObject.FindGameObjectsWithTag("enemy");
		int num = 0;
		GameObject[] gameObjectArray2 = gameObjectArray;
		int length = gameObjectArray2.Length;
		while (num < length)
		{
			Physics.IgnoreCollision(newBullet.collider, gameObjectArray2[num].collider);
			num++;
		}
	}

	public void Main() {}
}
