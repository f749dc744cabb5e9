/*
 * Obstacle cube whose sides may carry spikes, as chosen by the segment info given to Restarting.
 * IsIntersectSpikes works out from the hero's angle which spiked side was hit and stores that
 * side's renderers in ColidedSide, which SpikesGlow then recolours. The explosion methods spawn
 * debris through the Spawner singleton. ShieldExplosion and FireballExplosion return the cube to
 * the pool at once, while BreakTorque leaves that to the debris.
 */
using UnityEngine;

public class Cube3D : SegmentedUnit3D
{
    private enum ColideSide
    {
        Up,
        Down,
        Left
    }

    /// <summary>
    /// Renderers of the side last reported by IsIntersectSpikes; SpikesGlow acts on whatever this
    /// holds.
    /// </summary>
    public MeshRenderer[] ColidedSide;

    [SerializeField]
    public GameObject SpikesUp;
    [SerializeField]
    public GameObject SpikesDown;
    [SerializeField]
    public GameObject SpikesLeft;
    [SerializeField]
    public GameObject SpikesRight;

    private MeshRenderer[] meshRenderersUp;
    private MeshRenderer[] meshRenderersDown;
    private MeshRenderer[] meshRenderersLeft;

    private bool _isSpikesGlow = false;
    /// <summary>
    /// Shared by every Cube3D; assigning through sharedMaterial keeps each renderer from getting
    /// its own material copy.
    /// </summary>
    public static Material MaterialNormal;
    public static Material MaterialGlow;


    protected override void InitInPool()
    {
        base.InitInPool();

        meshRenderersUp = SpikesUp.GetComponentsInChildren<MeshRenderer>();
        meshRenderersDown = SpikesDown.GetComponentsInChildren<MeshRenderer>();
        meshRenderersLeft = SpikesLeft.GetComponentsInChildren<MeshRenderer>();

        _isSpikesGlow = false;

        gameObject.GetComponentInChildren<ReturnToPool>().Init(this);
    }

    public void SpikesGlow(bool isGlow)
    {
        // An unchanged state returns early, so the renderers are not touched again.
        if (_isSpikesGlow == isGlow)
        {
            return;
        }
        _isSpikesGlow = isGlow;

        var material = isGlow ? MaterialGlow : MaterialNormal;
        SetSpikesMaterial(material, ColidedSide);
    }

    private void SetSpikesMaterial(Material material, MeshRenderer[] meshRenderers)
    {
        for (var i = 0; i < meshRenderers.Length; i++)
        {
            meshRenderers[i].sharedMaterial = material;
        }
    }

    public override void Restarting(UnitSegmentInfo info)
    {
        base.Restarting(info);
        SpikesUp.SetActive(_info.IsUp);
        SpikesDown.SetActive(_info.IsDown);
        SpikesLeft.SetActive(_info.IsLeft);
        SpikesRight.SetActive(_info.IsRight);
        SpikesGlow(false);
    }

    /// <summary>
    /// Takes the hero's direction from the cube's centre in the x-y plane and returns true unless
    /// it lies within 45 degrees of the right side. Example: straight above gives 90 degrees and
    /// true; straight right gives 0 and false.
    /// </summary>
    public bool IsCollide(Vector3 heroPosition)
    {
        var direction = heroPosition - transform.localPosition;
        var angle = System.Math.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        return angle < -45 || angle > 45;
    }

    /// <summary>
    /// Sectors by angle: (-135,-45] is below, [45,135) is above, and a magnitude of 135 or more is
    /// left. A sector counts only if that side has spikes. Right spikes are never reported.
    /// </summary>
    public bool IsIntersectSpikes(Vector3 heroPosition, float velocityVertical)
    {        
        var direction = heroPosition - transform.localPosition;
        var angle = System.Math.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        if (_info.IsDown && angle > -135f && angle <= -45f)
        {
            ColidedSide = meshRenderersDown;
            return true;
        }
        if (_info.IsUp && angle >= 45f && angle < 135f)
        {
            ColidedSide = meshRenderersUp;
            return true;
        }
        if (_info.IsLeft)
        {
            if (angle >= 135 || angle <= -135)
            {
                ColidedSide = meshRenderersLeft;
                return true; 
            }
        }
        // In the right-hand sector the vertical velocity picks the side: rising meets the bottom
        // spikes, falling meets the top ones. Example: hero at relative (1,0.3) is about 16.7
        // degrees; velocity 2 with spikes below returns true.
        if (angle > -45f && angle < 45f)
        {
            if (velocityVertical > 0 && _info.IsDown)
            {
                ColidedSide = meshRenderersDown;
                return true;
            }
            if (velocityVertical < 0 && _info.IsUp)
            {
                ColidedSide = meshRenderersUp;
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Spike debris appears only when Optimization.isSpikesSheets is set and at least one side has
    /// spikes.
    /// </summary>
    public void ShieldExplosion(Vector3 shieldPosition)
    {
        DestroyedShieldCubes.ShieldExplosion(shieldPosition);
        if (Optimization.isSpikesSheets)
        {
            if (_info.IsUp || _info.IsDown || _info.IsRight || _info.IsLeft)
            {
                DestroyedMiniSpikes.ShieldExplosion(shieldPosition);
            }
        }
        ReturnToPool();
    }

    public void FireballExplosion()
    {
        DestroyedCubes.FireballExplosion();
        if (Optimization.isSpikesSheets)
        {
            if (_info.IsUp || _info.IsDown || _info.IsRight || _info.IsLeft)
            {
                DestroyedSpikes.Setup(_info, true);
            }            
        }
        ReturnToPool();
    }
    
    /// <summary>
    /// Does not return the cube itself; DestroyedCubes3D.BreakTorque does that after enabling its
    /// mini cubes.
    /// </summary>
    public void BreakTorque()
    {
        DestroyedCubes.BreakTorque(this);
        if (Optimization.isSpikesSheets)
        {
            if (_info.IsUp || _info.IsDown || _info.IsRight || _info.IsLeft)
            {
                DestroyedSpikes.Setup(_info, false);
            }
        }
        AudioManager.Instance.Sounds.CubCrash.Play(false);
    }
    
    /// <summary>
    /// Each read spawns a new debris unit at the cube's position, so these properties are read once
    /// per event.
    /// </summary>
    private DestroyedCubes3D DestroyedCubes {
	    get {
            return Spawner.Instance.MakeMiniCubes(transform.localPosition);
        }
    }

    private DestroyedCubes3D DestroyedShieldCubes {
	    get {
    		var unit = Spawner.Instance.MakeShieldCubes(transform.localPosition);
    		return unit.GetComponent<DestroyedCubes3D>();
	    }
    }

    private DestroyedCubes3D DestroyedMiniSpikes {
	    get {
    		var unit = Spawner.Instance.MakeMiniSpikes(transform.localPosition);
    		return unit.GetComponent<DestroyedCubes3D>();
	    }
    }

    private Spikes3D DestroyedSpikes {
	    get {
    		var unit = Spawner.Instance.MakeSpikes3D(transform.localPosition);
    		return unit.GetComponent<Spikes3D>();
	    }
    }
}
