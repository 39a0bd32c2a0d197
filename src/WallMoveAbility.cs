/*
 * Movement that lets a creature cling to surfaces. While the ability is active gravity is off, and
 * each move step drains endurance and tilts the creature toward a surface normal found by
 * raycasts. The forward ray, taken in the move direction, wins over the downward one, and if
 * neither hits, SideRaycasts sweeps for a wall edge. FallOff starts a fall with gravity on, which
 * any collision contact cancels.
 */
using UnityEngine;
using System.Collections;

public class WallMoveAbility : MoveAbility
{
	public LayerMask raycastMask;
	public float raycastLength = 1.0f;
	public float animalRadius = 0.01f;
	public float enduranceDecrease = 1.0f;
	public float fallOffButtonShowAngle = 45.0f;
	public GameObject buttonFall;

	bool falling;
	Coroutine fallCoroutine;
	Endurance endurance;

	protected override void Start()
	{
		base.Start();
		endurance = GetAbility<Endurance>();
	}

	protected override void UpdateState()
	{
		base.UpdateState();
		// Gravity is off exactly while the ability is active, so the body stays on walls.
		animal.rb.useGravity = !active;
	}

	protected override void Move()
	{
		base.Move();
		if (falling)
		{
			return;
		}


		if (endurance != null)
		{
			endurance.Value -= enduranceDecrease * refreshTime;
		}

		// Raycasts
		Ray downDirectionRay = new Ray(transform.position, transform.up * -1);
		RaycastHit downDirectionRayhit;
		bool downDirectionRayhitHit = Physics.Raycast(downDirectionRay, out downDirectionRayhit, raycastLength, raycastMask);

		Vector3 forwardDirection = transform.forward * (moveDirection.y >= 0 ? 1.0f : -1.0f);
		Ray forwardDirectionRay = new Ray(transform.position, forwardDirection);
		RaycastHit forwardDirectionRayhit;
		bool forwardDirectionRayhitHit = Physics.Raycast(forwardDirectionRay, out forwardDirectionRayhit, raycastLength, raycastMask, QueryTriggerInteraction.Ignore); 

		if (forwardDirectionRayhitHit)
		{
			LerpRotate(forwardDirectionRayhit);
		}
		else if (downDirectionRayhitHit)
		{
			LerpRotate(downDirectionRayhit);
		}
		else
		{ // Vertical walls/buildings
			SideRaycasts(moveDirection.y >= 0 ? 1.0f : -1.0f);
		}
	}

	// Vertical walls/building rotation
	void SideRaycasts(float direction)
	{
		RaycastHit sideWallRayhit = new RaycastHit();
		Ray sideWallRay = new Ray(transform.position, transform.up * -1);
		// Ray length grows by four radii up to 1. For each length the ray turns from straight down
		// toward backward along the forward axis, in steps of 0.2, until something is hit; if
		// raycastLength is 1 or more, no sweep runs.
		for (float rayLength = raycastLength; rayLength < 1 && sideWallRayhit.collider == null; rayLength += animalRadius * 4)
		{
			for (float xAngle = 1.0f; !Physics.Raycast(sideWallRay, out sideWallRayhit, rayLength, raycastMask) && xAngle >= 0.0f; xAngle -= 0.2f)
			{
				Debug.DrawRay(sideWallRay.origin, sideWallRay.direction);
				sideWallRay.direction = transform.up * -xAngle + transform.forward * (-direction * (1 - xAngle));
			}
		}

		// A hit from the sweep is used directly; otherwise a sphere cast of up to 100 units along
		// the last swept direction is tried.
		if (sideWallRayhit.collider != null)
		{
			LerpRotate(sideWallRayhit);
		}
		else if (Physics.SphereCast(sideWallRay, animalRadius, out sideWallRayhit, 100f, raycastMask)) 
		{
			LerpRotate(sideWallRayhit);
		}
	}

	void LerpRotate(RaycastHit raycastHit)
	{
		// Up and forward blend toward the surface at 8 and 12 times the frame time, so turning is
		// gradual. Crossing right with the normal keeps forward along the surface.
		Vector3 newUpDirection = Vector3.Lerp(animal.transform.up, raycastHit.normal, Time.deltaTime * 8);
		Vector3 newForwardDirection = Vector3.Lerp(transform.forward, Vector3.Cross(transform.right, raycastHit.normal), Time.deltaTime * 12);
		animal.transform.LookAt(animal.transform.position + newForwardDirection, newUpDirection);

		// Farther than animalRadius from the hit, the creature is pulled along its own down axis
		// toward the surface.
		if (raycastHit.distance > animalRadius)
		{
			animal.transform.position = Vector3.Lerp(animal.transform.position, animal.transform.position - animal.transform.up * animalRadius, Time.deltaTime * 30);
		}

		if (buttonFall != null)
		{
			float angle = Vector3.Angle(raycastHit.normal, Vector3.up);
			if (angle > fallOffButtonShowAngle)
			{
				buttonFall.SetActive(true);
			}
			else
			{
				buttonFall.SetActive(false);
			}
		}
	}

	public void FallOff()
	{
		if (!falling)
		{
			fallCoroutine = StartCoroutine(FallCoroutine());
		}
	}

	/// <summary>
	/// Any contact ends a fall and turns gravity back off.
	/// </summary>
	void OnCollisionStay(Collision col)
	{
		falling = false;
		if (fallCoroutine != null)
		{
			StopCoroutine(fallCoroutine);
		}
		animal.rb.useGravity = false;
	}

	IEnumerator FallCoroutine()
	{
		buttonFall.SetActive(false);
		falling = true;

		animal.transform.Translate(Vector3.up * 0.1f);
		animal.transform.eulerAngles = animal.transform.eulerAngles.Y();

		animal.rb.useGravity = true;

		while (falling)
		{
			animal.transform.eulerAngles = animal.transform.eulerAngles.YZ();
			yield return 0;
		}
		animal.rb.useGravity = false;
	}
}
