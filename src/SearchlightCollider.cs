/*
 * Moves a searchlight's collider in step with its light, either orbiting a pivot or swinging along
 * one axis as a sine of the phase d. It can pause along the way, and its footprint grows with
 * distance from the pivot. Start picks the movement axis from eje, Update advances d and places
 * the object, and Stop and SwitchXAndZ are coroutines that zero speed for a while and then restore
 * initialSpeed. passedHalfPi is shared between Update's pause checks and Stop, which updates it so
 * each pause point fires once per pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SearchlightCollider : MonoBehaviour 
{
	public GlobalValues.Eje eje;
	public GlobalValues.Frecuencia frecuencia;
	public GlobalValues.Swing swing;
	public Transform invoker;
	[HideInInspector]
	public Vector3 pivot;
	public float speed;
	public float amplitude;
	public float intermitentStopTime;
	public float startTime;
	public bool spotSizeCollider;

	private CapsuleCollider myCollider;
	private Light lightComp;

	private const float scaleFactor = 0.01f;
	private const float decceleration = 0.1f;
	private const float friction = 0.01f;
	/// <summary>
	/// These are π/2 and 3π/2, the phases where the sine reaches +1 and -1.
	/// </summary>
	private const float halfPi = 1.5707964f;
	private const float threeHalfPis = 4.712389f;

	private Vector3 initialPosition;
	private float d;
	private float speedX;
	private float speedY;
	private float speedZ;
	private float initialSpeed;
	private float invokerAngle;
	private float distanceToPivot;
	private float heightToPivot;
	private float minSpotRadius;
	private float xToPivot;
	private float zToPivot;
	private bool passedHalfPi;

	private string invokerName = string.Empty;
	private IEnumerator stopper;
	private int crossCount;

	void Start ()
	{
		d = 0;
		initialPosition = transform.position;
		initialSpeed = speed;
		invokerName = invoker.name;
		myCollider = GetComponent<CapsuleCollider>();
		heightToPivot = Mathf.Abs(transform.position.y - pivot.y);
		lightComp = invoker.GetComponent<Light>();
		// Example: 10 units above the pivot with a 30° spot gives a base radius of 10 × 30 × 0.01
		// = 3.
		minSpotRadius = heightToPivot * lightComp.spotAngle * scaleFactor;

		// X axes move along world z and Z axes along world x; the capsule is turned to lie along
		// the motion (2 is Z, 0 is X).
		switch (eje) 
		{
		case GlobalValues.Eje.XNeg:
			myCollider.direction = 2;
			speedX = 0;
			speedY = 0;
			speedZ = 1;
			break;
		case GlobalValues.Eje.Radial:
			speedX = 0;
			speedY = 1;
			speedZ = 0;
			break;
		case GlobalValues.Eje.XPos:
		case GlobalValues.Eje.XFromTop:
			myCollider.direction = 2;
			speedX = 0;
			speedY = 0;
			speedZ = 1;
			break;
		case GlobalValues.Eje.ZPos:
		case GlobalValues.Eje.ZNeg:
		case GlobalValues.Eje.ZFromTop:
			myCollider.direction = 0;
			speedX = 1;
			speedY = 0;
			speedZ = 0;
			break;
		}
	}

	void OnEnable()
	{
		// Puts back the speed captured in Start, the same value the coroutines restore after a
		// pause.
		speed = initialSpeed;
	}
	
	void Update ()
	{
		invokerAngle = invoker.eulerAngles.y;

		if (eje == GlobalValues.Eje.XFromTop || eje == GlobalValues.Eje.ZFromTop)
		{
			switch (swing) 
			{
			case GlobalValues.Swing.Cruz:
				// Cruz: each half-cycle from 0 to π sweeps out and back to the centre, then d
				// resets and SwitchXAndZ moves the sweep to the other axis.
				if((d >= Mathf.PI && speed > 0) || (d <= -Mathf.PI && speed < 0))
				{
					StartCoroutine(SwitchXAndZ());
					d = 0;
				}
				else
				{
					d += speed * Time.deltaTime;
				}
				break;
			case GlobalValues.Swing.Medio:
				// Medio: d wraps at ±π, so the sine keeps one sign and the light swings to one
				// side of its start and back.
				if(initialSpeed > 0){
					if(d >= Mathf.PI)
					{
						d = 0;
					}
					else
					{
						d += Time.deltaTime * speed;
					}
				}else
				if(initialSpeed < 0){
					if(d <= -Mathf.PI)
					{
						d = 0;
					}
					else
					{
						d += Time.deltaTime * speed;
					}
				}
				break;
			case GlobalValues.Swing.Columpio:
				if(initialSpeed > 0){
					// Columpio: the wrap fires one step before 2π. StartCoroutine runs Stop up to
					// its first yield at once, so speed is already 0 and d becomes 0.
					if(d >= (2*Mathf.PI - speed*Time.deltaTime))
					{
						StartCoroutine(Stop());
						d = Time.deltaTime * speed;
					}
					else
					{
						d += Time.deltaTime * speed;
					}
				}else
				if(initialSpeed < 0){
					if(d <= (-2*Mathf.PI - speed*Time.deltaTime))
					{
						StartCoroutine(Stop());
						d = Time.deltaTime * speed;
					}
					else
					{
						d += Time.deltaTime * speed;
					}
				}
				break;
			}
		}else
		{
			// Other axes run the full sine cycle, wrapping at ±2π to one step past zero.
			if(initialSpeed > 0){
				if(d >= 2*Mathf.PI)
				{
					d = Time.deltaTime * speed;
				}
				else
				{
					d += Time.deltaTime * speed;
				}
			}else
			if(initialSpeed < 0){
				if(d <= -2*Mathf.PI)
				{
					d = Time.deltaTime * speed;
				}
				else
				{
					d += Time.deltaTime * speed;
				}
			}
		}

		if(eje == GlobalValues.Eje.Radial)
		{
			if(frecuencia == GlobalValues.Frecuencia.Intermitente)
			{
				if(speed > 0)
				{
					// Pauses each time the invoker's yaw enters a new 90° quadrant. With speed > 0
					// and passedHalfPi false, reaching 90° to 180° stops and flips the flag, so
					// reaching 180° to 270° stops again.
					if((invokerAngle >= 0 && invokerAngle < 90 && passedHalfPi)
					   || (invokerAngle >= 90 && invokerAngle < 180 && !passedHalfPi)
					   || (invokerAngle >= 180 && invokerAngle < 270 && passedHalfPi)
					   || (invokerAngle >= 270 && invokerAngle < 360 && !passedHalfPi))
					{
						StartCoroutine(Stop());
					}
				}else
				if(speed < 0)
				{
					if((invokerAngle > 0 && invokerAngle <= 90 && !passedHalfPi)
					   || (invokerAngle > 90 && invokerAngle <= 180 && passedHalfPi)
					   || (invokerAngle > 180 && invokerAngle <= 270 && !passedHalfPi)
					   || (invokerAngle > 270 && invokerAngle <= 360 && passedHalfPi))
					{
						StartCoroutine(Stop());
					}
				}
			}
			// Rotates by speed degrees every frame, not scaled by deltaTime, and turns the object
			// by the same amount.
			RotateAround(this.pivot, Vector3.up, speed);
		}else{
			if(frecuencia == GlobalValues.Frecuencia.Intermitente)
			{
				if(eje == GlobalValues.Eje.XPos || eje == GlobalValues.Eje.XNeg || eje == GlobalValues.Eje.ZPos || eje == GlobalValues.Eje.ZNeg)
				{
					if(speed > 0)
					{
						// Pauses at the swing's extremes: entering π/2 sets passedHalfPi through
						// Stop, and reaching 3π/2 fires again and clears it.
						if((d >= halfPi && d < threeHalfPis && !passedHalfPi) || (d >= threeHalfPis && passedHalfPi))
						{
							StartCoroutine(Stop());
						}
					}else
					if(speed < 0)
					{
						if((d <= -halfPi && d > -threeHalfPis && !passedHalfPi) || (d <= -threeHalfPis && passedHalfPi))
						{
							StartCoroutine(Stop());
						}
					}
				}else{
					if(swing == GlobalValues.Swing.Medio)
					{
						if(speed > 0)
						{
							if((d >= halfPi && d < Mathf.PI && !passedHalfPi) || (d >= Mathf.PI && passedHalfPi))
							{
								StartCoroutine(Stop());
							}
						}else
						if(speed < 0)
						{
							if((d <= -halfPi && d > -Mathf.PI && !passedHalfPi) || (d <= -Mathf.PI && passedHalfPi))
							{
								StartCoroutine(Stop());
							}
						}
					}else
					if(swing == GlobalValues.Swing.Columpio)
					{
						if(speed > 0)
						{
							// Positive Columpio pauses at π/2, π and 3π/2, with Stop toggling the
							// flag each time; the wrap above adds a fourth pause.
							if((d >= halfPi && d < Mathf.PI && !passedHalfPi) || (d >= Mathf.PI && d < threeHalfPis && passedHalfPi) || (d >= threeHalfPis && !passedHalfPi))
							{
								StartCoroutine(Stop());
							}
						}else
						if(speed < 0)
						{
							if((d <= -halfPi && d > -threeHalfPis && !passedHalfPi) || (d <= -threeHalfPis && passedHalfPi))
							{
								StartCoroutine(Stop());
							}
						}
					}
				}
			}
			// Before startTime the object keeps its place while d still advances.
			if(Time.timeSinceLevelLoad > startTime)
			{
				// The offset is sin(d) × amplitude along the chosen axis; for example, amplitude 5
				// at d = π/2 gives +5.
				transform.position = new Vector3(initialPosition.x + Mathf.Sin(d)*speedX*amplitude, initialPosition.y + Mathf.Sin(d)*speedY*amplitude, initialPosition.z + Mathf.Sin(d)*speedZ*amplitude);
			}
		}

		// Height is pinned to the starting y in every mode, including after RotateAround.
		transform.position = new Vector3(transform.position.x, initialPosition.y, transform.position.z);
		if(spotSizeCollider)
		{
			distanceToPivot = Vector3.Distance(transform.position, pivot);
			float factor = 0.5f;
			xToPivot = Mathf.Abs(transform.position.x - pivot.x);
			zToPivot = Mathf.Abs(transform.position.z - pivot.z);
			// Each axis of the footprint grows by half the horizontal offset from the pivot, then
			// by 10%. A radius of 3 and an x offset of 4 give an x scale of (3 + 2) × 1.1 = 5.5; y
			// stays at 2.
			transform.localScale = new Vector3(minSpotRadius + xToPivot*factor, 2, minSpotRadius + zToPivot*factor)*1.1f;
		}
	}

	void RotateAround(Vector3 center, Vector3 axis, float angle)
	{
		Vector3 pos = transform.position;
		Quaternion rot = Quaternion.AngleAxis(angle, axis); // get the desired rotation
		Vector3 dir = pos - center; // find current direction relative to center
		dir = rot * dir; // rotate the direction
		transform.position = center + dir; // define new position
		// rotate object to keep looking at the center:
		transform.rotation *= rot;
	}

	private IEnumerator Stop()
	{
		// Radial flips the flag on every pause. The linear and Medio modes set it past π/2 and
		// clear it past 3π/2 or π, matching Update's checks.
		if(eje == GlobalValues.Eje.Radial)
		{
			passedHalfPi = !passedHalfPi;
		}else
		if(eje == GlobalValues.Eje.XPos || eje == GlobalValues.Eje.XNeg || eje == GlobalValues.Eje.ZPos || eje == GlobalValues.Eje.ZNeg)
		{
			if(initialSpeed > 0)
			{
				if(d >= halfPi)
				{
					passedHalfPi = true;
				}
				if(d >= threeHalfPis)
				{
					passedHalfPi = false;
				}
			}else
			if(initialSpeed < 0)
			{
				if(d <= -halfPi)
				{
					passedHalfPi = true;
				}
				if(d <= -threeHalfPis)
				{
					passedHalfPi = false;
				}
			}
		}else{
			if(swing == GlobalValues.Swing.Medio)
			{
				if(initialSpeed > 0)
				{
					if(d >= halfPi)
					{
						passedHalfPi = true;
					}
					if(d >= Mathf.PI)
					{
						passedHalfPi = false;
					}
				}else
				if(initialSpeed < 0)
				{
					if(d <= -halfPi)
					{
						passedHalfPi = true;
					}
					if(d <= -Mathf.PI)
					{
						passedHalfPi = false;
					}
				}
			}else
			if(swing == GlobalValues.Swing.Columpio)
			{
				if(initialSpeed > 0)
				{
					passedHalfPi = !passedHalfPi;
				}else
				if(initialSpeed < 0)
				{
					if(d <= -halfPi)
					{
						passedHalfPi = true;
					}
					if(d <= -threeHalfPis)
					{
						passedHalfPi = false;
					}
				}
			}
		}

		// The wait uses scaled time, so a lower Time.timeScale lengthens the pause.
		speed = 0;
		yield return new WaitForSeconds(intermitentStopTime);
		speed = initialSpeed;
	}

	private IEnumerator SwitchXAndZ()
	{
		if(frecuencia == GlobalValues.Frecuencia.Intermitente)
		{
			speed = 0;
			yield return new WaitForSeconds(intermitentStopTime);
			speed = initialSpeed;
		}else{
			yield return new WaitForSeconds(0);
		}

		// crossCount cycles 1, 2, 3, 0, and the sign is positive for 0 and 1. Starting on z, the
		// sweeps go +x, −z, −x, +z, tracing a cross.
		if(crossCount >= 3)
		{
			crossCount = 0;
		}else{
			crossCount++;
		}

		if(speedX != 0 && speedZ == 0)
		{
			speedX = 0;
			speedZ = (crossCount < 2)? 1 : -1;
		}else if(speedZ != 0 && speedX == 0)
		{
			speedX = (crossCount < 2)? 1 : -1;
			speedZ = 0;
		}
	}
}
