/*
 * Singleton factory that takes objects from its pools, parents them under its own transform,
 * places them in local space and activates them. Segment units, particles, debris, markers and
 * projectiles each have their own pool, chosen by type where a type is passed. It keeps a vertical
 * offset and middle-road height, updated by the OnChangeCountRoadsAndOffsetY message. Dispose
 * returns every pooled child.
 */
using System.Collections;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public enum ParticleType
    {
        DisapearCoin,
        DisapearShield,
        DisapearBullet,
        FireBallExplosion,
        FireBallSnowExplosion,
    }

    /// <summary>
    /// Set by Init; Instance stays null until then.
    /// </summary>
    private static Spawner _instance;

    /// <summary>
    /// Added to the y of each segment unit's position.
    /// </summary>
    private float _offsetY;
    /// <summary>
    /// Height used for markers: half the road count plus the offset.
    /// </summary>
    private float _middleRoadY;

    [SerializeField]
    private Pool _cubPool;
    [SerializeField]
    private Pool _coinsPool;
    [SerializeField]
    private Pool _bulletsPool;
    [SerializeField]
    private Pool _shieldsPool;

    [SerializeField]
    private Pool _projectilesPool;
    [SerializeField]
    private Pool _projectilesSnowPool;

    [SerializeField]
    private Pool _disapearCoin3DPool;
    [SerializeField]
    private Pool _disapearShield3DPool;
    [SerializeField]
    private Pool _disapearBullet3DPool;

    [SerializeField]
    private Pool _fireBallExplosionPool;
    [SerializeField]
    private Pool _fireBallSnowExplosionPool;

    [SerializeField]
    private Pool _miniShieldCubesPool;

    [SerializeField]
    private MultyPool _miniCubesPool;
    [SerializeField]
    private Pool _miniSpikesPool;

    [SerializeField]
    private Pool _markersPool;

    [SerializeField]
    private LightExplosion _lightExplosion;

    [SerializeField]
    private Pool _spikes3D;

    public static Spawner Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Must run before any code uses Instance; it also hides the light until its first explosion.
    /// </summary>
    public void Init()
    {
        _instance = this;
        _lightExplosion.Init();

        Messenger.AddListener<int, float>("OnChangeCountRoadsAndOffsetY", OnChangeCountRoads);
    }

    public IEnumerator Setup(int countRoads)
    {
        _offsetY = 0f;
        // Example: 5 roads give 2.5.
        _middleRoadY = countRoads / 2f;
        yield return null;
    }

    public void Dispose()
    {
        // The count is read once, before the loop changes it. ReturnToPool reparents each unit to
        // its pool, so the next child moves to index 0.
        var count = transform.childCount;
        for (var i = 0; i < count; i++)
        {
            var unit = transform.GetChild(0).gameObject.GetComponent<BasePoolUnit3D>();
            if (unit != null)
            {
                unit.ReturnToPool();
            }
        }
    }

    private void OnChangeCountRoads(int countRoads, float offsetY)
    {
        // Example: 5 roads and offset 2 give 2.5 + 2 = 4.5.
        _middleRoadY = countRoads / 2f + offsetY;
        _offsetY = offsetY;
    }

    public void MakeSegmentUnit(UnitSegmentInfo info)
    {
        // Only the four listed types have pools; any other logs an error and spawns nothing.
        Pool pool = null;
        switch (info.UnitType)
        {
            case UnitSegmentInfo.UnitSegmentType.Cub:
                pool = _cubPool;
                break;
            case UnitSegmentInfo.UnitSegmentType.Coin:
                pool = _coinsPool;
                break;
            case UnitSegmentInfo.UnitSegmentType.Bullets:
                pool = _bulletsPool;
                break;
            case UnitSegmentInfo.UnitSegmentType.Shield:
                pool = _shieldsPool;
                break;
            default:
                Debug.LogErrorFormat("We not have this UnitSegmentType: {0}", info.UnitType);
                return;
        }

        var unit = pool.GetUnit();
        var unitComponent = unit.GetComponent<SegmentedUnit3D>();
        // Reparenting comes before Restarting so the local position it sets is relative to the
        // spawner. Activation comes last so enable hooks see the placed unit.
        unit.transform.SetParent(transform);
        // The current offset is added to the segment's y before the unit is placed.
        info.Position.y += _offsetY;
        unitComponent.Restarting(info);
        unit.SetActive(true);
    }

    public GameObject MakeParticles(ParticleType type, Vector3 position)
    {
        Pool pool = null;
        switch (type)
        {
            case ParticleType.DisapearCoin:
                pool = _disapearCoin3DPool;
                break;
            case ParticleType.DisapearShield:
                pool = _disapearShield3DPool;
                break;
            case ParticleType.DisapearBullet:
                pool = _disapearBullet3DPool;
                break;
            case ParticleType.FireBallExplosion:
                pool = _fireBallExplosionPool;
                break;
            case ParticleType.FireBallSnowExplosion:
                pool = _fireBallSnowExplosionPool;
                break;
            default:
                Debug.LogWarningFormat("We not have this ParticleType: {0}", type);
                // Unknown types log a warning and return null.
                return null;
        }
        var unit = Make(pool, position);
        // Every particle prefab must carry ParticleLife, which starts the emission.
        unit.GetComponent<ParticleLife>().EmitParticles();
        return unit;
    }

    public GameObject MakeShieldCubes(Vector3 position)
    {
        return Make(_miniShieldCubesPool, position);
    }

    public DestroyedCubes3D MakeMiniCubes(Vector3 position)
    {
        // MultyPool returns the object and its DestroyedCubes3D component together, so no
        // GetComponent lookup is needed.
        var unit = _miniCubesPool.GetUnit();
        unit.unit.transform.SetParent(transform);
        unit.unit.transform.localPosition = position;
        unit.unit.SetActive(true);
        return unit.component;
    }

    public GameObject MakeMiniSpikes(Vector3 position)
    {
        return Make(_miniSpikesPool, position);
    }

    public void MakeSegmentMarker(float x, string label)
    {
        // Markers sit one unit above the middle road, at depth 1.
        var position = new Vector3(x, _middleRoadY + 1, 1f);
        var unit = Make(_markersPool, position);
        var text = unit.GetComponent<MarkerLabel>().Label;
        text.text = label;
    }

    /// <summary>
    /// Shared path for the pools: parent, place, then activate.
    /// </summary>
    private GameObject Make(Pool pool, Vector3 position)
    {
        var unit = pool.GetUnit();
        unit.transform.SetParent(transform);
        unit.transform.localPosition = position;
        unit.SetActive(true);
        return unit;
    }

    public void MakeProjectile(Vector3 position)
    {
        var projectile = Make(_projectilesPool, position);
        // The prefab's OffsetPosition shifts the shot away from the requested point.
        projectile.transform.localPosition += projectile.GetComponent<Projectile3D>().OffsetPosition;
    }

    public void MakeProjectileSnow(Vector3 position)
    {
        var projectile = Make(_projectilesSnowPool, position);
        projectile.transform.localPosition += projectile.GetComponent<ProjectileSnow3D>().OffsetPosition;
    }

    public void StartLightExplosion(Vector3 position)
    {
        // All explosions share one light, so a new flash cuts the previous one short.
        _lightExplosion.StartExplosion(position);
    }

    public void SetupLightExplosion(Color color)
    {
        _lightExplosion.Setup(color);
    }

    public GameObject MakeSpikes3D(Vector3 position)
    {
        return Make(_spikes3D, position);
    }
}
