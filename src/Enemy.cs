/*
 * Moves an enemy that chases the ship once its trigger enables it. Speed eases along a 0 to 1
 * index whose direction is set by SpeedUp and SlowDown, which EnemyTrigger and LookAhead send. The
 * enemy turns toward the ship, or toward points from Manager.use.FindPath while following a path.
 * When it stops with no ship left, it shuts its trigger down.
 */
using UnityEngine;

[System.Serializable]
public class Enemy : MonoBehaviour
{
	public float moveSpeed;

	public float acceleration;

	public float rotateSpeed;

	private Quaternion wantedRotation;

	private float rate;

	private Transform myTransform;

	private EnemyTrigger myTrigger;

	private bool exploding;

	[HideInInspector]
	public Transform ship;

	private float speedIndex;

	[HideInInspector]
	public bool pathFollow;

	private float distanceToPoint;

	private float distanceTraveled;

	private float thisDistance;

	public int pathSteps;

	private int thisStep;

	public bool shootWhenPathfinding;

	public bool pathfindOutsideTrigger;

	public EnemyTrigger trigger;

	public GameObject explosion;

	[HideInInspector]
	public bool shipInTrigger;

	public Enemy()
	{
		moveSpeed = 5.5f;
		acceleration = 1.3f;
		rotateSpeed = 5f;
		exploding = false;
		speedIndex = 0f;
		pathFollow = false;
		pathSteps = 3;
		thisStep = 0;
		shootWhenPathfinding = false;
		pathfindOutsideTrigger = false;
		shipInTrigger = false;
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
			Physics.IgnoreCollision(collider, gameObjectArray2[num].collider);
			num++;
		}
		// The trigger is a separate object, so it is told which transform to follow.
		myTrigger = (EnemyTrigger)Object.Instantiate(trigger, transform.position, transform.rotation);
		myTrigger.enemy = myTransform;
		// Stays off until EnemyTrigger.OnTriggerEnter sees the player.
		enabled = false;
	}

	public void Update()
	{
		myTransform.rotation = Quaternion.Slerp(myTransform.rotation, wantedRotation, Time.deltaTime * rotateSpeed);
		// speedIndex changes by acceleration times rate per second and is clamped to 0..1. With
		// acceleration -1.3 and rate 0.5, a full-speed enemy stops after about 1.54 s.
		speedIndex += acceleration * rate * Time.deltaTime;
		speedIndex = Mathf.Clamp01(speedIndex);
		float speed = Mathf.Lerp(0f, moveSpeed, speedIndex);
		// A full stop with no ship shuts the trigger down, and the trigger then sends Disable back
		// to this object.
		if (speed == 0f && !ship)
		{
			myTrigger.ShutDown();
		}
		if ((bool)ship && !pathFollow)
		{
			wantedRotation = Quaternion.LookRotation(ship.position - myTransform.position);
		}
		thisDistance = speed * Time.deltaTime;
		myTransform.Translate(Vector3.forward * thisDistance);
		if (pathFollow)
		{
			PathFollow();
		}
	}

	public void OnCollisionEnter()
	{
		// The exploding flag keeps repeated collision callbacks from spawning more explosions or
		// destroying twice.
		if (!exploding)
		{
			exploding = true;
			Object.Instantiate(explosion, myTransform.position, myTransform.rotation);
			Object.Destroy(gameObject);
			Object.Destroy(myTrigger.gameObject);
		}
	}

	public void SlowDown(float newRate)
	{
		rate = newRate;
		// A negative acceleration makes Update lower speedIndex toward zero.
		acceleration = Mathf.Abs(acceleration) * -1f;
	}

	public void SpeedUp(float newRate)
	{
		rate = newRate;
		acceleration = Mathf.Abs(acceleration);
	}

	public void Disable()
	{
		enabled = false;
	}

	public void FindPath()
	{
		if ((bool)ship && !pathFollow)
		{
			pathFollow = true;
			thisStep = 0;
			if (!shootWhenPathfinding)
			{
				myTrigger.StopShooting();
			}
			GetPathPoint();
		}
	}

	public void PathFollow()
	{
		distanceTraveled += thisDistance;
		if (!(distanceTraveled < distanceToPoint))
		{
			// thisStep is advanced before the comparison. With pathSteps 3, arrivals one and two
			// fetch new points, and the third arrival ends following unless pathfindOutsideTrigger
			// keeps it going.
			if ((thisStep += 1) < pathSteps || pathfindOutsideTrigger)
			{
				GetPathPoint();
				return;
			}
			// If the ship is outside the trigger, pathFollow stays set and this branch runs again
			// on later frames.
			if (shipInTrigger)
			{
				pathFollow = false;
				myTrigger.StartShooting();
			}
		}
	}

	public void GetPathPoint()
	{
		if ((bool)ship)
		{
			// Turns toward the returned point and restarts the distance count used by PathFollow.
			Vector3 position = Manager.use.FindPath(myTransform.position, ship.position);
			wantedRotation = Quaternion.LookRotation(position - myTransform.position);
			distanceToPoint = Vector3.Distance(myTransform.position, position);
			distanceTraveled = 0f;
		}
	}

	public void Main() {}
}
