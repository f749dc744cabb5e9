/*
 * Creates one shared T through its parameterless constructor the first time Instance is read, then
 * returns that same object on every later read.
 */
using UnityEngine;

public class SimpleSingelton<T> where T : new()
{
    #region Static Fields (1) 

    private static T _instance;

    #endregion Static Fields 


    // Static Properties (1) 

    public static T Instance
    {
        get
        {
            if (SimpleSingelton<T>._instance == null)
            {
                SimpleSingelton<T>._instance = new T();
            }
            return SimpleSingelton<T>._instance;
        }
    }
}
