/*
 * Follows its SimpleEnemy while active. When the player enters, it turns itself and the enemy on
 * and hands over the ship; when the player leaves, it turns both off.
 */
using UnityEngine;

[System.Serializable]
public class SimpleEnemyTrigger : MonoBehaviour
{
	[HideInInspector]
	public Transform enemy;

	private Transform myTransform;

	private SimpleEnemy script;

	public SimpleEnemyTrigger() {}

	public void Start()
	{
		myTransform = transform;
		script = (SimpleEnemy)enemy.GetComponent(typeof(SimpleEnemy));
		GameObject[] gameObjectArray = GameObject.FindGameObjectsWithTag("enemy");
		int num = 0;
		GameObject[] gameObjectArray2 = gameObjectArray;
		int length = gameObjectArray2.Length;
		while (num < length)
		{
			Physics.IgnoreCollision(collider, gameObjectArray2[num].collider);
			num++;
		}
		// Trigger callbacks still reach a disabled script, so only the following in Update waits
		// for the player.
		enabled = false;
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			script.enabled = enabled = true;
			script.ship = other.transform;
		}
	}

	public void Update()
	{
		myTransform.position = enemy.position;
	}

	public void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			script.enabled = enabled = false;
		}
	}

	public void Main() {}
}
