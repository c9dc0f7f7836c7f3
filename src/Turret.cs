/*
 * A stationary target that explodes only when hit by an object named Bullet(Clone), the name Unity
 * gives instantiated copies of a prefab named Bullet. The blowingUp flag stops a second hit from
 * spawning another explosion.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class Turret : MonoBehaviour
{
	public GameObject explosion;

	private bool blowingUp;

	public Turret()
	{
		blowingUp = false;
	}

	public void OnCollisionEnter(Collision other)
	{
		if (!blowingUp)
		{
			if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(other.collider, "name"), "Bullet(Clone)"))
			{
				blowingUp = true;
				Object.Destroy(gameObject);
				Object.Instantiate(explosion, transform.position, Quaternion.identity);
			}
		}
	}

	public void Main() {}
}
