/// <summary>
/// Bonus that emits coin particles, then returns to the pool.
/// </summary>
public class Coin3D : Bonus3D 
{
	public override void Disapear()
	{
		Spawner.Instance.MakeParticles(Spawner.ParticleType.DisapearCoin, transform.localPosition);
		base.Disapear();
	}
}
