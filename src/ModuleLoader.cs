/*
 * Holds prefab references and a sea level set in the inspector; its Start and Update are empty, so
 * it has no behaviour of its own.
 */
using UnityEngine;

public class ModuleLoader : MonoBehaviour {
    public Transform ground;
    public Transform boardX;
    public Transform boardY;
    public Transform boardZ;
    public Transform water;
	public Transform cube;
    public Transform plant;
    public Transform sludge;
    public Transform metal;
    public Transform electric;
    public Transform drone;
    public Transform powerplant;

    public int seaLevel;

    // Use this for initialization
    void Start () {
    }

	// Update is called once per frame
	void Update () {
	
	}
}
