/*
 * Switches on one of the serialized course objects, picked by array index.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class CourseParts : MonoBehaviour {
    [SerializeField] private GameObject[] mokujins;

    public void OnSettingMokujin( int num ) {
        mokujins[num].SetActive(true);
    }
}
