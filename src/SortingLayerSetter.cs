/*
 * At Start, sets this object's Renderer sorting layer to the inspector-set name.
 */
using UnityEngine;

public class SortingLayerSetter : MonoBehaviour {

	[SerializeField] private string _sortingLayerName = "Default";

	// Use this for initialization
	void Start ()
	{
		GetComponent<Renderer>().sortingLayerName = _sortingLayerName;
	}
}
