/*
 * Treats opaque pixels on painted surfaces as hits. It casts down from raycast-point children and
 * tests the alpha of the texture pixel under each hit. An opaque hit is reported by sending
 * OnCollisionEnter, so the object's usual collision handlers react to it. Checks run every frame
 * when checkInUpdate is set, and otherwise while some collider stays in this object's trigger.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System.Collections;

[System.Serializable]
public class RaycastCheck : MonoBehaviour
{
	private RaycastHit hit;

	private int numPoints;

	private Transform[] raycastPoints;

	public LayerMask layerMask;

	private float check;

	public bool checkInUpdate;

	public RaycastCheck()
	{
		check = -1f;
		checkInUpdate = false;
	}

	/// <summary>
	/// Collects children named "RaycastPoint", at any depth, and hides their renderers; the array
	/// is sized to every transform below, so numPoints never exceeds it.
	/// </summary>
	public void Start()
	{
		numPoints = 0;
		if (transform.childCount > 0)
		{
			Component[] transforms = GetComponentsInChildren(typeof(Transform));
			raycastPoints = new Transform[transforms.Length];
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(transforms);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(RuntimeServices.GetProperty(current, "gameObject"), "name"), "RaycastPoint"))
				{
					object obj = RuntimeServices.GetProperty(current, "gameObject");
					object obj2 = RuntimeServices.GetProperty(obj, "renderer");
					raycastPoints[(numPoints += 1) - 1] = (Transform)RuntimeServices.Coerce(current, typeof(Transform));
					UnityRuntimeServices.Update(enumerator, current);
					RuntimeServices.SetProperty(obj2, "enabled", false);
					UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]
					{
						new UnityRuntimeServices.MemberValueTypeChange(obj, "renderer", obj2),
						new UnityRuntimeServices.MemberValueTypeChange(current, "gameObject", obj)
					});
					UnityRuntimeServices.Update(enumerator, current);
				}
			}
		}
		// With no raycast points, the object's own transform serves as the single probe.
		if (numPoints == 0)
		{
			numPoints = 1;
			raycastPoints = new Transform[1];
			raycastPoints[0] = transform;
		}
	}

	public void Update()
	{
		if (checkInUpdate)
		{
			Check();
		}
	}

	public void OnTriggerStay(Collider other)
	{
		// OnTriggerStay can fire once per overlapping collider. Comparing Time.time limits it to
		// one Check per time value.
		if (check != Time.time && !checkInUpdate)
		{
			check = Time.time;
			Check();
		}
	}

	public void Check()
	{
		int num = 0;
		while (num < numPoints)
		{
			// Rays start one unit above the probe and reach 4 units down onto layerMask surfaces.
			if (Physics.Raycast(raycastPoints[num].position + Vector3.up, -Vector3.up, out hit, 4f, layerMask))
			{
				Texture2D texture = (Texture2D)hit.collider.renderer.material.mainTexture;
				if (texture.format != TextureFormat.ARGB32)
				{
					// A non-ARGB32 texture ends the whole check, so later probes are skipped.
					return;
				}
				Vector2 textureCoord = hit.textureCoord;
				if (texture.GetPixel((int)(textureCoord.x * texture.width), (int)(textureCoord.y * texture.height)).a != 0f)
				{
					// Breaking here sends at most one report per Check.
					SendMessage("OnCollisionEnter", hit.collider);
					break;
				}
			}
			num++;
		}
	}

	public void Main() {}
}
