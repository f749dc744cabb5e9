/// <summary>
/// Bonus that emits bullet particles, then returns to the pool.
/// </summary>
public class Bullet3D : Bonus3D
{
	public override void Disapear()
	{
		Spawner.Instance.MakeParticles(Spawner.ParticleType.DisapearBullet, transform.localPosition);
		base.Disapear();
	}
}
