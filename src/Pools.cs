/*
 * Initializes each direct child that carries an IInitCorotin component, in child order; only the
 * first such component on each child is called.
 */
using UnityEngine;

public class Pools : MonoBehaviour, IInitCorotin
{
    public void Init()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            IInitCorotin childInit = transform.GetChild(i).gameObject.GetComponent<IInitCorotin>();
            if (childInit != null)
            {
                childInit.Init();
            }
        }
    }
}
