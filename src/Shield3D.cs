/// <summary>
/// Bonus that emits shield particles, then returns to the pool.
/// </summary>
public class Shield3D : Bonus3D 
{
	public override void Disapear()
	{
		Spawner.Instance.MakeParticles(Spawner.ParticleType.DisapearShield, transform.localPosition);
		base.Disapear();
	}
}
