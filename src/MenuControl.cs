using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu screen hook; the score setter currently does nothing.
/// </summary>
public class MenuControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void setScores()
    {
    }
}
