/*
 * Moves a water object up and down one unit at a time between its starting height and a tenth of
 * it, starting a new pass whenever its y scale exceeds 1 and no pass is running.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Env : MonoBehaviour {

    public Transform Water;

    public bool water;

    public bool ground;

    public float ebb;

    public float flow;

    public bool flowing;

    public float waitPerFlow;

    void Start ()
    {
        // E.g. starting at y 20 gives a low mark of 2 and a high mark of 20, so the water first
        // sinks from 20 to 2, then rises back.
        ebb = Water.position.y * .1f;
        flow = Water.position.y;
    }

    // Update is called once per frame
    void Update ()
    {
        if (Water.localScale.y > 1 && !flowing)
        {
            flowing = true;
            if (ebb >= Water.position.y)
            {
                StartCoroutine(Flow());
            }
            if (flow <= Water.position.y)
            {
                StartCoroutine(Ebb());
            }
        } 
    }

    IEnumerator Ebb()
    {
        while(Water.position.y > ebb)
        {
            yield return new WaitForSeconds(waitPerFlow);

            Water.position = new Vector3(Water.position.x, Water.position.y - 1, Water.position.z);
        }
        flowing = false;
    }

    IEnumerator Flow()
    {
        while(Water.position.y < flow)
        {
            yield return new WaitForSeconds(waitPerFlow);

            Water.position = new Vector3(Water.position.x, Water.position.y + 1, Water.position.z);
        }
        flowing = false;
    }
}
