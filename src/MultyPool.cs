/*
 * Pre-creates a fixed ring of pooled cube objects from several prefabs and hands them out
 * round-robin.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultyPool : MonoBehaviour, IInitCorotin
{
    public class ObjectFromMultyPool
    {
        public DestroyedCubes3D component;
        public GameObject unit;

        public ObjectFromMultyPool(GameObject unit)
        {
            component = unit.GetComponent<DestroyedCubes3D>();
            this.unit = unit;
        }
    }

    [SerializeField] private GameObject[] _prefabs;
    [SerializeField] private int _size = 10;

    private Queue<ObjectFromMultyPool> _units;

    public void Init()
    {
        // Prefabs are used in turn: with three prefabs and a size of 10 they get 4, 3 and 3
        // instances.
        _units = new Queue<ObjectFromMultyPool>(_size);
        for (int i = 0; i < _size; i++)
        {
            InstantiateUnit(i);
        }
    }

    public ObjectFromMultyPool GetUnit()
    {
        // Moving the unit to the back of the queue means the same object comes back every _size
        // calls, whether or not it is still in use.
        ObjectFromMultyPool unit = _units.Dequeue();
        _units.Enqueue(unit);
        return unit;
    }

    private void InstantiateUnit(int index)
    {
        GameObject unit = Instantiate(_prefabs[index % _prefabs.Length]);
        unit.GetComponent<BasePoolUnit3D>().StartSaveInPool(transform);
        _units.Enqueue(new ObjectFromMultyPool(unit));
    }
}
