/*
 * One fragment of DestroyedCubes3D debris, with two ways to move. EnableDynamic hands it to
 * physics with collisions, and StopCollide later drops collisions and adds a constant pull along
 * negative x. FireballExplosion and ShieldExplosion instead drive it from FixedUpdate with a
 * stored velocity while the body stays kinematic. Leaving view deactivates it and increments the
 * parent's NotViewCount.
 */
using UnityEngine;

public class LittleCube3D : MonoBehaviour 
{
	private static Vector3 Gravity;

	private Vector3 _startPosition;
	private Quaternion _startRotation;
	private Rigidbody _body;

	private Vector3 _startVeloExplosion;
	private Quaternion _startRotationExplosion;

	private Vector3 _veloMove;
	private Quaternion _rotationMove;

	private bool _isGravity = false;	
	private bool _isDoNotUpdate = true;

	private MeshRenderer _render;

	private DestroyedCubes3D _parent;

	public void Init(DestroyedCubes3D parent)
	{
		_parent = parent;
		// Static, so every fragment shares this pull.
		Gravity = new Vector3(-5, 0, 0);

		_startPosition = transform.localPosition;
		_startRotation = transform.rotation;
		_body = gameObject.GetComponent<Rigidbody>();

		// Random values fixed once per fragment and reused for every later explosion.
		_startVeloExplosion = Random.onUnitSphere * Random.Range(4f, 8f);
		_startRotationExplosion = Quaternion.Euler(Random.rotation.eulerAngles * Random.Range(0.005f, 0.02f));

		_render = gameObject.GetComponent<MeshRenderer>();

		Setup();
	}

	public void Setup()
	{
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}

		_isDoNotUpdate = true;
		_isGravity = false;
		transform.localPosition = _startPosition;
		transform.rotation = _startRotation;
		_body.velocity = Vector3.zero;
		_body.angularVelocity = Vector3.zero;
		_body.isKinematic = true;
		_body.detectCollisions = false;
		_render.enabled = true;
	}

	public void EnableDynamic()
	{
		_body.isKinematic = false;
		_body.detectCollisions = true;
		gameObject.SetActive(true);
	}

	public void FireballExplosion()
	{
		_isDoNotUpdate = false;
		_veloMove = _startVeloExplosion;
		_rotationMove = _startRotationExplosion;

		gameObject.SetActive(true);
	}

	public void ShieldExplosion(Vector3 directionExplosion)
	{
		_isDoNotUpdate = false;
		// Shield hits double the random velocity, drop its x part and add the 10-unit push away
		// from the shield.
		_veloMove = _startVeloExplosion * 2f;
		_veloMove.x = 0f;
		_veloMove += directionExplosion;
		_rotationMove = _startRotationExplosion;

		gameObject.SetActive(true);
	}

	private void FixedUpdate()
	{
		if (_isGravity)
		{
			_body.AddForce(Gravity, ForceMode.Acceleration);
		}
		if (_isDoNotUpdate)
		{
			return;
		}

		// Each step keeps 99% of the velocity and subtracts 0.1 from x. Example: (0,5,0) becomes
		// (-0.1,4.95,0).
		_veloMove *= 0.99f;
		_veloMove.x -= 0.1f;
		_body.MovePosition(transform.position + _veloMove * Time.fixedDeltaTime);
		_body.MoveRotation(transform.rotation * _rotationMove);
	}

	public void StopCollide()
	{
		_body.detectCollisions = false;
		_isGravity = true;
	}

	private void OnBecameInvisible()
	{
		// Skips an already inactive object, so deactivation by Setup is not counted.
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		gameObject.SetActive(false);
		_isDoNotUpdate = true;
		_parent.NotViewCount += 1;
	}
}
