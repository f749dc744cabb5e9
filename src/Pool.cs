/*
 * Pre-creates _size copies of one prefab, parked under this transform, and hands out its first
 * child, so a unit counts as free only while it is still a child here.
 */
using UnityEngine;

public class Pool : MonoBehaviour, IInitCorotin
{
    [SerializeField] private GameObject _prefab;
    [SerializeField] private int _size = 10;

    public void Init()
    {
        for (int i = 0; i < _size; i++)
        {
            InstantiateUnit();
        }
    }

    public GameObject GetUnit()
    {
        if (transform.childCount == 0)
        {
            // An empty pool means every unit has been taken out; the error names this pool.
            Debug.LogErrorFormat("You need increase pool of {0}", gameObject.name);
        }
        return transform.GetChild(0).gameObject;
    }

    private void InstantiateUnit()
    {
        GameObject unit = Instantiate(_prefab);
        unit.GetComponent<BasePoolUnit3D>().StartSaveInPool(transform);
    }
}
