/// <summary>
/// Bonus that adds no behaviour beyond Bonus3D.
/// </summary>
public class Jump3D : Bonus3D 
{
}
