/*
 * Drives the player ship. FixedUpdate applies rotation and thrust from input, and Fire1 spawns a
 * bullet that carries the ship's velocity. A collision destroys the ship, tells every trigger it
 * left, and asks Manager to build a new ship after respawnDelay. Start records the spawn point and
 * points each camera's FollowObject at this ship.
 */
using UnityEngine;

[System.Serializable]
public class ShipControl : MonoBehaviour
{
	public float thrustSpeed;

	public float rotateSpeed;

	public float maxVelocity;

	public float bulletSpeed;

	public float respawnDelay;

	public GameObject bullet;

	public GameObject explosion;

	private Transform myTransform;

	private Rigidbody myRigidbody;

	private bool blowingUp;

	public ShipControl()
	{
		thrustSpeed = 40f;
		rotateSpeed = 300f;
		maxVelocity = 150f;
		bulletSpeed = 100f;
		respawnDelay = 2.5f;
		blowingUp = false;
	}

	public void Start()
	{
		myTransform = transform;
		myRigidbody = rigidbody;
		Manager.startPosition = transform.position;
		GameObject[] gameObjectArray = GameObject.FindGameObjectsWithTag("MainCamera");
		int num = 0;
		GameObject[] gameObjectArray2 = gameObjectArray;
		int length = gameObjectArray2.Length;
		while (num < length)
		{
			// Each MainCamera-tagged object needs a FollowObject component for this assignment.
			FollowObject followObject = (FollowObject)gameObjectArray2[num].GetComponent(typeof(FollowObject));
			followObject.objectToFollow = transform;
			num++;
		}
	}

	public void LateUpdate()
	{
		if (Input.GetButtonDown("Fire1"))
		{
			Shoot();
		}
	}

	public void FixedUpdate()
	{
		if (myRigidbody.IsSleeping())
		{
			myRigidbody.WakeUp();
		}
		myTransform.Rotate(Vector3.up * (Input.GetAxis("Horizontal") * rotateSpeed * Time.deltaTime));
		if (Input.GetButton("Thrust"))
		{
			audio.volume = 1f;
			// sqrMagnitude is compared to maxVelocity directly. With 150, thrust stops above about
			// 12.2 units per second.
			if (myRigidbody.velocity.sqrMagnitude < maxVelocity)
			{
				// The push shrinks as speed grows. At speed 10 the force is 40 - 10 = 30.
				myRigidbody.AddRelativeForce(Vector3.forward * (thrustSpeed - myRigidbody.velocity.magnitude));
			}
		}
		else
		{
			audio.volume = 0f;
		}
	}

	public void Shoot()
	{
		GameObject newBullet = (GameObject)Object.Instantiate(bullet, myTransform.position + myTransform.forward * 1.7f, myTransform.rotation);
		// The bullet starts with the ship's velocity, then gets a forward push of bulletSpeed.
		newBullet.rigidbody.velocity = myRigidbody.velocity;
		newBullet.rigidbody.AddRelativeForce(Vector3.forward * bulletSpeed);
		Physics.IgnoreCollision(newBullet.collider, collider);
	}

	public void OnCollisionEnter()
	{
		if (!blowingUp)
		{
			blowingUp = true;
			GameObject[] gameObjectArray = GameObject.FindGameObjectsWithTag("trigger");
			int num = 0;
			GameObject[] gameObjectArray2 = gameObjectArray;
			int length = gameObjectArray2.Length;
			while (num < length)
			{
				// Lets enemy triggers release the ship, slow down and stop shooting as if it had
				// left their volumes. DontRequireReceiver skips triggers that have no such method.
				gameObjectArray2[num].SendMessage("OnTriggerExit", collider, SendMessageOptions.DontRequireReceiver);
				num++;
			}
			// Destroy takes effect at the end of the frame, so transform.position below still
			// reads the ship's position.
			Object.Destroy(gameObject);
			Object.Instantiate(explosion, transform.position, Quaternion.identity);
			Manager.use.StartCoroutine(Manager.use.MakeNewShip(respawnDelay));
		}
	}

	public void Main() {}
}
