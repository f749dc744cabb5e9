/*
 * Rigidbody piece that holds still until Explosion lets physics push it along +x, and that Reset
 * can put back. SavePosition must run first: it records the start pose and caches the body the
 * other methods use.
 */
using UnityEngine;

public class LittleHero3D : MonoBehaviour
{
    private static Vector3 StandartSpeedHero = new Vector3(200, 0, 0);

    private Vector3 _startPosition = new Vector3();
    private Rigidbody _body;

    public void SavePosition()
    {
        _startPosition = transform.localPosition;
        _body = gameObject.GetComponent<Rigidbody>();
        _body.isKinematic = true;
    }

    public void DoRotate()
    {
        // Random Euler angles, each 0 to 360, scaled by an integer from 10 to 19.
        _body.AddTorque(Random.rotation.eulerAngles * Random.Range(10, 20));
    }

    public void Explosion()
    {
        _body.isKinematic = false;
        _body.AddForce(StandartSpeedHero);
    }

    public void Sleep()
    {
        _body.Sleep();
    }

    public void SetDisolve(Material disolveMaterial, GameObject disolveParticles)
    {
        gameObject.GetComponent<MeshRenderer>().sharedMaterial = disolveMaterial;
        // Each call adds another particle instance as a child at this piece's origin.
        GameObject particles = Instantiate(disolveParticles);
        particles.transform.SetParent(gameObject.transform);
        particles.transform.localPosition = Vector3.zero;
    }

    public void Reset()
    {
        _body.isKinematic = true;
        transform.localPosition = _startPosition;
        transform.rotation = Quaternion.identity;

        _body.velocity = Vector3.zero;
        _body.angularVelocity = Vector3.zero;
    }
}
