/*
 * One fragment of a spike side, moved only by script; the body is kinematic without collisions.
 * Each FixedUpdate damps the velocity by 1%, subtracts 0.1 from x, and moves and rotates the
 * fragment. Leaving view deactivates it and increments the group's NotViewCount.
 */
using UnityEngine;

public class LittleSpikes3D : MonoBehaviour 
{	
	private Vector3 _startVeloExplosion;
	private Quaternion _startRotationExplosion;
	private Vector3 _startPosition;
	private Quaternion _startRotation;
	private Vector3 _startVeloBrake;
	private Rigidbody _body;

	private Vector3 _veloMove;
	private Quaternion _rotationMove;

	private DestroyedSpikes3D _parent;

	public void Init(DestroyedSpikes3D parent)
	{
		_parent = parent;
		_startVeloExplosion = Random.onUnitSphere * Random.Range(4f, 8f);
		_startVeloBrake = Random.onUnitSphere * Random.Range(2f, 2.5f);
		_startRotationExplosion = Quaternion.Euler(Random.rotation.eulerAngles * Random.Range(0.005f, 0.02f));

		_startPosition = transform.localPosition;
		_startRotation = transform.rotation;
		_body = GetComponent<Rigidbody>();
		_body.detectCollisions = false;
		_body.isKinematic = true;

		// Leaves the fragment active; whether it shows depends on its group object.
		Setup(false);
	}

	public void Setup(bool isExplosion)
	{
		transform.localPosition = _startPosition;
		transform.rotation = _startRotation;
		_body.velocity = Vector3.zero;
		_body.angularVelocity = Vector3.zero;
		// Explosions start from the random speed of 4 to 8, breaks from the slower 2 to 2.5.
		_veloMove = isExplosion ? _startVeloExplosion : _startVeloBrake;
		_rotationMove = _startRotationExplosion;

		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}

	private void OnBecameInvisible()
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		gameObject.SetActive(false);
		_parent.NotViewCount += 1;
	}

	private void FixedUpdate()
	{
		_veloMove *= 0.99f;
		_veloMove.x -= 0.1f;
		_body.MovePosition(transform.position + _veloMove * Time.fixedDeltaTime);
		_body.MoveRotation(transform.rotation * _rotationMove);
	}
}
