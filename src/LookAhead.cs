/*
 * Probes the ground under look-point children by casting down onto masked surfaces and reading the
 * alpha of the texture pixel hit. A pixel with nonzero alpha means blocked: SlowDown is sent, and
 * FindPath too if pathfinding is on. The first frame with no blocked probe after a blocked one
 * sends SpeedUp once.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System.Collections;

[System.Serializable]
public class LookAhead : MonoBehaviour
{
	private RaycastHit hit;

	private int numPoints;

	private Transform[] lookPoints;

	public LayerMask layerMask;

	public bool doPathfinding;

	private bool blocked;

	public LookAhead()
	{
		doPathfinding = true;
		blocked = false;
	}

	/// <summary>
	/// Collects children named "LookPoint", at any depth, as forward probes and hides their
	/// renderers; the array is sized to every transform below, so numPoints never exceeds it.
	/// </summary>
	public void Start()
	{
		numPoints = 0;
		// Without children, lookPoints stays null, but numPoints is 0, so Update never indexes it.
		if (transform.childCount > 0)
		{
			Component[] transforms = GetComponentsInChildren(typeof(Transform));
			lookPoints = new Transform[transforms.Length];
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(transforms);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(RuntimeServices.GetProperty(current, "gameObject"), "name"), "LookPoint"))
				{
					object obj = RuntimeServices.GetProperty(current, "gameObject");
					object obj2 = RuntimeServices.GetProperty(obj, "renderer");
					lookPoints[(numPoints += 1) - 1] = (Transform)RuntimeServices.Coerce(current, typeof(Transform));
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
	}

	public void Update()
	{
		int num = 0;
		while (num < numPoints)
		{
			// Each ray starts one unit above the probe and reaches 4 units down, covering surfaces
			// from 1 unit above to 3 below.
			if (Physics.Raycast(lookPoints[num].position + Vector3.up, -Vector3.up, out hit, 4f, layerMask))
			{
				Texture2D texture = (Texture2D)hit.collider.renderer.material.mainTexture;
				// A non-ARGB32 texture ends this frame's check without changing blocked or sending
				// anything.
				if (texture.format != TextureFormat.ARGB32)
				{
					return;
				}
				// UV is scaled to pixel indices. For example, u 0.5 on a 256-wide texture reads
				// column 128.
				Vector2 textureCoord = hit.textureCoord;
				if (texture.GetPixel((int)(textureCoord.x * texture.width), (int)(textureCoord.y * texture.height)).a != 0f)
				{
					// The first blocked probe ends the frame, so the remaining probes and the
					// SpeedUp branch are skipped.
					SendMessage("SlowDown", 2);
					if (doPathfinding)
					{
						SendMessage("FindPath");
					}
					blocked = true;
					return;
				}
			}
			num++;
		}
		if (blocked)
		{
			blocked = false;
			SendMessage("SpeedUp", 1);
		}
	}

	public void Disable()
	{
		enabled = false;
	}

	public void Main() {}
}
