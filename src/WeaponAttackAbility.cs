/*
 * Drives a right-hand IK attack toward targetPos with the current Weapon. Start stores the solver
 * weights set on the BipedIK as goals and then drops them to zero. Update eases the weights toward
 * those goals while the hand origin is within maxTargetDistance, and toward zero otherwise. Act
 * starts a punch or spray coroutine only when none is running and the target is in range. Each
 * coroutine clears attackCoroutine at its end, allowing the next attack.
 */
using UnityEngine;
using System.Collections;

public class WeaponAttackAbility : ActiveAbility
{
	public Transform handTarget;
	public Transform handOriginPos;
	public Transform handOriginSprayPos;
	public float maxTargetDistance = 1.5f;
	[HideInInspector]
	public Vector3 targetPos;
	[HideInInspector]
	public Quaternion targetRotation;
	public Weapon currentWeapon;
	public RootMotion.FinalIK.BipedIK ik;

	Coroutine attackCoroutine;
	float distance;

	float IKPositionWeight;
	float IKRotationWeight;
	float IKSpineWeight;
	float IKLookAtWeight;

	Quaternion punchRotation;
	Quaternion sprayRotation;

	protected override void Start()
	{
		base.Start();
		currentWeapon = animal.GetComponentInChildren<Weapon>();

		punchRotation = Quaternion.identity;
		sprayRotation = handOriginSprayPos.localRotation;
		IKPositionWeight = ik.solvers.rightHand.IKPositionWeight;
		IKRotationWeight = ik.solvers.rightHand.IKRotationWeight;
		IKSpineWeight = ik.solvers.spine.IKPositionWeight;
		IKLookAtWeight = ik.solvers.lookAt.headWeight;
		// A Lerp factor of 1 sets all three weights to zero at once.
		DisableIK(1);
	}

	public override void Act()
	{
		base.Act();
		if (attackCoroutine == null && distance <= maxTargetDistance)
		{
			switch (currentWeapon.type)
			{
				case Weapon.Type.Punch:
					attackCoroutine = StartCoroutine(PunchAttack());
					break;
				case Weapon.Type.Spray:
					attackCoroutine = StartCoroutine(SprayAttack());
					break;
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		distance = Vector3.Distance(handOriginPos.position, targetPos);

		if (distance <= maxTargetDistance)
		{
			// Using the frame time as the Lerp factor makes the weights approach their goal
			// gradually over several frames.
			EnableIK(Time.deltaTime);
		}
		else
		{
			DisableIK(Time.deltaTime);
		}
	}

	void EnableIK(float speed)
	{
		ik.solvers.rightHand.IKPositionWeight = Mathf.Lerp(ik.solvers.rightHand.IKPositionWeight, IKPositionWeight, speed);
		ik.solvers.rightHand.IKRotationWeight = Mathf.Lerp(ik.solvers.rightHand.IKRotationWeight, IKRotationWeight, speed);
		ik.solvers.spine.IKPositionWeight = Mathf.Lerp(ik.solvers.spine.IKPositionWeight, IKSpineWeight, speed);
	}

	void DisableIK(float speed)
	{
		ik.solvers.rightHand.IKPositionWeight = Mathf.Lerp(ik.solvers.rightHand.IKPositionWeight, 0, speed);
		ik.solvers.rightHand.IKRotationWeight = Mathf.Lerp(ik.solvers.rightHand.IKRotationWeight, 0, speed);
		ik.solvers.spine.IKPositionWeight = Mathf.Lerp(ik.solvers.spine.IKPositionWeight, 0, speed);
	}

	IEnumerator PunchAttack()
	{
		// The target is captured so the punch ends where it was aimed even if targetPos changes.
		Vector3 punchTarget = targetPos;

		//Driving the hand to target
		for (float t = 0; t <= 0.2f; t += Time.deltaTime)
		{
			// Over 0.2 s the lerp factor rises from 0 to 1; the hand then snaps to the target and
			// holds there for 0.2 s.
			handTarget.position = Vector3.Lerp(handTarget.position, punchTarget, t * 5);
			handTarget.rotation = Quaternion.Lerp(handTarget.rotation, targetRotation, t * 5);
			yield return 0;
		}

		handTarget.position = punchTarget;

		yield return new WaitForSeconds(0.2f);

		//Driving the hand back
		for (float t = 1.0f; t >= 0.0f; t -= Time.deltaTime)
		{
			// Returning takes about one second, with the factor growing from 0 to 1.
			handTarget.position = Vector3.Lerp(handTarget.position, handOriginPos.position, 1 - t);
			handTarget.rotation = handOriginPos.rotation;
			yield return 0;
		}

		attackCoroutine = null;
	}

	IEnumerator SprayAttack()
	{
		//Driving the hand to target
		Quaternion targetRotation = Quaternion.LookRotation(targetPos - currentWeapon.transform.position);
		// Over 1.4 s the rotation factor climbs from 0 to 1, while the position eases at four
		// times the frame time.
		for (float t = 1.4f; t >= 0.0f; t -= Time.deltaTime)
		{
			handTarget.position = Vector3.Lerp(handTarget.position, targetPos, Time.deltaTime * 4);
			handTarget.rotation = Quaternion.Lerp(handTarget.rotation, targetRotation, 1 - t / 1.4f);
			yield return 0;
		}

		//Driving the hand back
		for (float t = 1.0f; t >= 0.0f; t -= Time.deltaTime)
		{
			handTarget.position = Vector3.Lerp(handTarget.position, handOriginSprayPos.position, 1 - t);
			handTarget.rotation = Quaternion.Lerp(handTarget.rotation, handOriginSprayPos.rotation, Time.deltaTime);
			yield return 0;
		}

		attackCoroutine = null;
	}
}
