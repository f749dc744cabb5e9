/*
 * Pooled shot moved by script each physics step. On a trigger contact it disables that collider,
 * spawns particles, sound and light, and calls the Cube3D's FireballExplosion. It then shakes the
 * camera and returns to the pool. It also returns when it leaves view.
 */
using UnityEngine;

public class Projectile3D : BasePoolUnit3D
{
    public Vector3 Velocity;
    public float Acceleration;
    public Vector3 OffsetPosition;

    private Vector3 _velocity;

    private Rigidbody _body;

    protected override void InitInPool()
    {
        base.InitInPool();
        _body = gameObject.GetComponent<Rigidbody>();
    }

    private void Awake()
    {
        // Collision detection starts off here; ReturnToPool switches it on.
        gameObject.GetComponent<Rigidbody>().detectCollisions = false;
    }

    protected override void WhenOnEnable()
    {
        base.WhenOnEnable();
        _velocity = Velocity;
    }

    public override void ReturnToPool()
    {
        base.ReturnToPool();
        _body.detectCollisions = true;
    }

    private void FixedUpdate()
    {
        // Acceleration multiplies the velocity every step. Example: 1.02 turns 10 into 10.2 after
        // one step.
        _velocity *= Acceleration;
        _body.MovePosition(transform.position + _velocity * Time.fixedDeltaTime);
    }

    private void OnTriggerEnter(Collider otherCollider)
    {
        otherCollider.enabled = false;
        MakeExplosion(otherCollider.transform.position);
        Spawner.Instance.StartLightExplosion(otherCollider.transform.position);
        // Every trigger the shot can touch must carry a Cube3D, or this throws.
        otherCollider.gameObject.GetComponent<Cube3D>().FireballExplosion();
        Messenger.Broadcast<float>("ShakeCamera", 0.2f);        
        ReturnToPool();
    }

    protected virtual void MakeExplosion(Vector3 pos)
    {
        Spawner.Instance.MakeParticles(Spawner.ParticleType.FireBallExplosion, pos);
        AudioManager.Instance.Sounds.ShootCub.Play(false);
    }

    private void OnBecameInvisible()
    {
        if (!gameObject.activeInHierarchy) {
            return;
        }
        ReturnToPool();
    }
}
