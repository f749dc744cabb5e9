/*
 * A lottery cube whose physics is frozen until Begin. Init records its starting transform so that
 * Restore can put it back, clear its motion and freeze it again. DisablePhysic hides it.
 */
using UnityEngine;

public class PokemonCub : MonoBehaviour
{
    private Vector3 _startScale, _startPosition;
    private Quaternion _startRotation;
    private Rigidbody _body;

    public void Init()
    {
        _startScale = transform.localScale;
        _startPosition = transform.localPosition;
        _startRotation = transform.localRotation;
        _body = GetComponent<Rigidbody>();
    }

    public void Begin()
    {
        _body.isKinematic = false;
    }

    public void Restore()
    {
        // The body is made kinematic before it is moved and its velocities are cleared, so it does
        // not carry motion from the last round.
        _body.isKinematic = true;

        transform.localScale = _startScale;
        transform.localPosition = _startPosition;
        transform.localRotation = _startRotation;
        _body.velocity = Vector3.zero;
        _body.angularVelocity = Vector3.zero;

        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
    }

    public void DisablePhysic()
    {
        gameObject.SetActive(false);
    }

    void OnCollisionEnter(Collision collision)
    {
        // The sound plays only for hits faster than about 5.48 units per second (squared speed
        // above 30) against colliders on layer 20.
        if (collision.relativeVelocity.sqrMagnitude > 30 && collision.collider.gameObject.layer == 20)
            AudioManager.Instance.Sounds.LotteryCubesCollided.Play(false);
        
    }
}
