/*
 * Asks the serialized RecordGameObject to refresh its recording buttons each time this object
 * becomes enabled.
 */
using UnityEngine;

public class RecordButton : MonoBehaviour
{
    #region Fields (1) 

    [SerializeField]
    private RecordGameObject _replayKit;

    #endregion Fields 

    #region Methods (1) 


    // Private Methods (1) 

    private void OnEnable()
    {
        _replayKit.RefreshButtonsState();
    }

    #endregion Methods 
}
