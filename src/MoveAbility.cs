/*
 * Movement ability that, on each Act tick, clamps the input direction, moves and turns the
 * animal's transform, and feeds the animator. moveDirection.y drives forward speed and x drives
 * turning; speedMultiplyer is shared with other abilities that scale it. Update measures
 * displacement per frame to start and stop the move sound.
 */
using System;
using UnityEngine;

public class MoveAbility : PassiveAbility
{
	public float moveSpeed = 1f;

	public float speedMultiplyer = 1f;

	public float rotateSpeed = 90f;

	public Vector3 moveDirection;

	public float maxMoveBackSpeed = 0.3f;

	public bool acceptVelocity;

	public AudioClip moveSound;

	private bool moveSoundPlaying;

	private Vector3 lastPosition;

	private float velocity;

	protected override void Start()
	{
		base.Start();
	}

	public override void Act()
	{
		base.Act();
		this.CheckMoveDirection();
		this.Move();
		this.UpdateAnimation();
	}

	private void Update()
	{
		if (this.moveSound != null)
		{
			// Frame displacement is divided by refreshTime, not by frame time; the sound starts
			// once above 0.3 and stops below 0.2, so the gap keeps it from toggling around a
			// single threshold.
			this.velocity = Vector3.Distance(this.lastPosition, this.animal.transform.position) / base.refreshTime;
			if (this.velocity > 0.3f)
			{
				if (!this.moveSoundPlaying)
				{
					this.animal.audioSource.PlayOneShot(this.moveSound, 10f);
					this.moveSoundPlaying = true;
				}
			}
			else if (this.velocity < 0.2f && this.animal.audioSource.isPlaying && this.moveSoundPlaying)
			{
				this.moveSoundPlaying = false;
				this.animal.audioSource.Stop();
			}
		}
		this.lastPosition = this.animal.transform.position;
	}

	protected virtual void Move()
	{
		this.animal.transform.Translate(Vector3.forward * this.moveDirection.y * this.moveSpeed * this.speedMultiplyer * base.refreshTime);
		this.animal.transform.Rotate(Vector3.up * this.moveDirection.x * this.rotateSpeed * base.refreshTime);
	}

	protected void CheckMoveDirection()
	{
		if (this.moveDirection.y < 0f)
		{
			// Backward input is scaled down, e.g. -1 becomes -0.3 with the default
			// maxMoveBackSpeed.
			this.moveDirection.y = this.moveDirection.y * this.maxMoveBackSpeed;
		}
		// Normalizing keeps diagonal input at length 1 at most.
		if (this.moveDirection.magnitude > 1f)
		{
			this.moveDirection.Normalize();
		}
	}

	protected void UpdateAnimation()
	{
		// moveForward eases toward the scaled input, but the target is 0 when measured velocity is
		// at most 0.1, unless acceptVelocity is set.
		float moveForward = Mathf.Lerp(this.animal.animator.GetFloat("moveForward"), this.moveDirection.y * this.speedMultiplyer * ((this.velocity <= 0.1f && !this.acceptVelocity) ? 0f : 1f), Time.deltaTime * 12f);
		this.animal.animator.SetFloat("moveForward", moveForward);
		this.animal.animator.SetFloat("rotate", this.moveDirection.x);
	}
}
