/*
 * On start, it marks the world type as CustomZone, stores this scene's segment assets in a static
 * field and loads the World scene.
 */
using UnityEngine;

public class CustomZone : MonoBehaviour {

    [SerializeField]
    public TextAsset[] Segments;

	// Use this for initialization
	void Start ()
    {
        GameEditorController.TypeWorld=GameEditorController.WorldType.CustomZone;
        HierarchyController hierarchy = new HierarchyController();
        GameEditorController.CurrentCustomZone= hierarchy.GetSegmentsFromCustomZone();
        Application.LoadLevel("World");
	}
}
