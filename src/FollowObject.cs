/*
 * Keeps this object 30 units above the followed transform. The update runs in LateUpdate, after
 * that transform has moved for the frame.
 */
using UnityEngine;

[System.Serializable]
public class FollowObject : MonoBehaviour
{
	[HideInInspector]
	public Transform objectToFollow;

	private Transform myTransform;

	public FollowObject() {}

	public void Start()
	{
		myTransform = transform;
	}

	public void LateUpdate()
	{
		if (objectToFollow)
		{
			myTransform.position = objectToFollow.position + Vector3.up * 30f;
		}
	}

	public void Main() {}
}
