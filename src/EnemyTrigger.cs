/*
 * A trigger volume spawned by Enemy that follows it while active. When the player enters, it
 * enables Enemy and LookAhead, hands over the ship, speeds the enemy up and starts repeated shots
 * through ShootBullet. On exit it slows the enemy and stops shooting. ShutDown stops everything
 * and sends Disable to the enemy.
 */
using UnityEngine;

[System.Serializable]
public class EnemyTrigger : MonoBehaviour
{
	[HideInInspector]
	public Transform enemy;

	private Transform myTransform;

	private Enemy script;

	private ShootBullet shootScript;

	private LookAhead lookScript;

	public float shootRate;

	public float distanceFromCenter;

	public float reactionDelay;

	private bool shooting;

	public EnemyTrigger()
	{
		shootRate = 1f;
		distanceFromCenter = 1.1f;
		reactionDelay = 0.75f;
		shooting = false;
	}

	public void Start()
	{
		myTransform = transform;
		script = (Enemy)enemy.GetComponent(typeof(Enemy));
		lookScript = (LookAhead)enemy.GetComponent(typeof(LookAhead));
		shootScript = (ShootBullet)GetComponent(typeof(ShootBullet));
		GameObject[] gameObjectArray = GameObject.FindGameObjectsWithTag("enemy");
		int num = 0;
		GameObject[] gameObjectArray2 = gameObjectArray;
		int length = gameObjectArray2.Length;
		while (num < length)
		{
			Physics.IgnoreCollision(collider, gameObjectArray2[num].collider);
			num++;
		}
		// Unity still delivers trigger callbacks to a disabled script, so only the position
		// tracking in Update waits for the player.
		enabled = false;
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			script.enabled = enabled = lookScript.enabled = true;
			script.pathFollow = false;
			script.ship = other.transform;
			script.shipInTrigger = true;
			script.SpeedUp(1f);
			StartShooting();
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
			if (!script.pathfindOutsideTrigger)
			{
				// With pathfindOutsideTrigger the enemy keeps its ship reference and can keep
				// chasing after the player leaves.
				script.ship = null;
			}
			script.pathFollow = false;
			script.shipInTrigger = false;
			script.SlowDown(0.5f);
			StopShooting();
		}
	}

	public void StopShooting()
	{
		if (shooting)
		{
			CancelInvoke("Shoot");
		}
		shooting = false;
	}

	public void StartShooting()
	{
		// The shooting flag keeps Shoot from being scheduled twice. The first shot comes after
		// reactionDelay, then one every shootRate seconds.
		if (!shooting)
		{
			InvokeRepeating("Shoot", reactionDelay, shootRate);
		}
		shooting = true;
	}

	public void Shoot()
	{
		// Each bullet spawns distanceFromCenter units ahead of the enemy, along its facing.
		shootScript.Shoot(enemy.position + enemy.forward * distanceFromCenter, enemy.rotation);
	}

	public void Disable()
	{
		enabled = false;
	}

	public void ShutDown()
	{
		StopShooting();
		Disable();
		// Reaches every component on the enemy that has a Disable method, such as Enemy and
		// LookAhead.
		enemy.SendMessage("Disable");
	}

	public void Main() {}
}
