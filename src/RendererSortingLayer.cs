/*
 * Applies sortLayer and sortingOrder to the attached renderer in Awake, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RendererSortingLayer : MonoBehaviour {
    public int sortingOrder;
    public string sortLayer = "Overlay";
	void Awake () 
    {
        renderer.sortingLayerName = sortLayer;
        renderer.sortingOrder = sortingOrder;
	}
}
