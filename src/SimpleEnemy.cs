/*
 * A simpler chaser. It spawns its own SimpleEnemyTrigger and stays off until that trigger sees the
 * player, then turns straight at the ship and moves at a constant moveSpeed. A collision spawns an
 * explosion and destroys both the enemy and its trigger.
 */
using UnityEngine;

[System.Serializable]
public class SimpleEnemy : MonoBehaviour
{
	public float moveSpeed;

	public SimpleEnemyTrigger trigger;

	public GameObject explosion;

	private Transform myTransform;

	private SimpleEnemyTrigger myTrigger;

	private bool exploding;

	[HideInInspector]
	public Transform ship;

	public SimpleEnemy()
	{
		moveSpeed = 5.5f;
		exploding = false;
	}

	public void Start()
	{
		myTransform = transform;
		GameObject[] gameObjectArray = GameObject.FindGameObjectsWithTag("trigger");
		int num = 0;
		GameObject[] gameObjectArray2 = gameObjectArray;
		int length = gameObjectArray2.Length;
		while (num < length)
		{
			// Ignoring trigger-tagged colliders keeps detection volumes from counting as
			// collisions.
			Physics.IgnoreCollision(collider, gameObjectArray2[num].collider);
			num++;
		}
		myTrigger = (SimpleEnemyTrigger)Object.Instantiate(trigger, transform.position, transform.rotation);
		myTrigger.enemy = myTransform;
		enabled = false;
	}

	public void Update()
	{
		if ((bool)ship)
		{
			myTransform.LookAt(ship);
			myTransform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
		}
	}

	public void OnCollisionEnter()
	{
		// The exploding flag keeps repeated callbacks from exploding twice.
		if (!exploding)
		{
			exploding = true;
			Object.Instantiate(explosion, transform.position, transform.rotation);
			Object.Destroy(gameObject);
			Object.Destroy(myTrigger.gameObject);
		}
	}

	public void Main() {}
}
