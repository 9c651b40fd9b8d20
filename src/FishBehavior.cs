/*
 * Moves a fish along a named iTween path, switching between moving and idle spells of random
 * length. While moving, speed climbs toward maxSpeed; while idle, it falls toward minSpeed. That
 * same speed sets the bubble emission rate and the animation playback speed. Update chooses the
 * phase each frame and calls Move or Idle, and both advance the fish through PutOnPath, which also
 * turns it to match its motion. Nothing runs while GlobalVars.Paused is set.
 */
using UnityEngine;

public class FishBehavior : MonoBehaviour {
	public Animation animation;
	public ParticleSystem bubbleParticles;

	public enum FishState {
		IDLE, // Still
		MOVING, // Moving
	}
	private FishState state = FishState.MOVING;
	
	public string pathName;
	private Vector3[] pathNodes;

	private float speed = 0f;
	private float acceleration = 0.001f;
	private float deceleration = 0.001f;
	private float maxSpeed = 0.002f;
	private float minSpeed = 0.0002f;

	private float startTime;
	private Vector3 lastPosition;
	private float minIdleTime = 2f;
	private float maxIdleTime = 15f;
	private float minMoveTime = 0.5f;
	private float maxMoveTime = 8f;
	private float idleStopTime;
	private float moveStopTime;
	private float lastPct;

	private void Start() {
		startTime = Time.time;
		SetMoveStopTime();

		pathNodes = iTweenPath.GetPath(pathName);
	}
	private void SetIdleStopTime() {
		float time = Random.Range(minIdleTime, maxIdleTime);
		this.idleStopTime = Time.time + time;
	}
	private void SetMoveStopTime() {
		float time = Random.Range(minMoveTime, maxMoveTime);
		this.moveStopTime = Time.time + time;
	}

	private void Update() {
		if (GlobalVars.Paused) return;
		// Emission stops only when speed sits exactly on the minSpeed clamp; at maxSpeed 0.002 the
		// rate is 17, and the animation speed below is 7.
		if (speed == minSpeed) {
			bubbleParticles.emissionRate = 0;
		} else {
			bubbleParticles.emissionRate = speed * 8500;
		}

		foreach (AnimationState anim in animation) {
			anim.speed = speed * 3500;
		}

		if (state == FishState.MOVING) {
			Move();

			if (Time.time > moveStopTime) {
				state = FishState.IDLE;
				SetIdleStopTime();
			}
		} else if (state == FishState.IDLE) {
			Idle();

			if (Time.time > idleStopTime) {
				state = FishState.MOVING;
				SetMoveStopTime();
			}
		}
	}

	private void PutOnPath() {
		// Speed is a fraction of the whole path added each frame, not each second; once the sum
		// passes 1, the fish is placed at the end and lastPct restarts at 0, so the next frame
		// begins the path again.
		float newPct = this.lastPct + speed;
		if (newPct > 1) {
			newPct = 1;
			lastPct = 0;
		} else {
			lastPct = newPct;
		}
		iTween.PutOnPath(transform, pathNodes, newPct);

		// Rotation changes only when the position has moved, which keeps LookRotation from getting
		// a zero vector; the negated delta turns the transform's forward axis away from the
		// direction of travel.
		if (lastPosition != transform.position) {
			Vector3 delta = transform.position - lastPosition;
			transform.rotation = Quaternion.LookRotation(-delta);
			lastPosition = transform.position;
		}
	}

	private void Idle() {
		// Speed drains at 0.001 per second, so dropping from 0.002 to the 0.0002 floor takes 1.8
		// seconds.
		speed -= deceleration * Time.deltaTime;
		if (speed < minSpeed) {
			speed = minSpeed;
		}

		PutOnPath();
	}
	private void Move() {
		speed += acceleration * Time.deltaTime;
		if (speed > maxSpeed) {
			speed = maxSpeed;
		}

		PutOnPath();
	}
}
