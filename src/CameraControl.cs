/*
 * Keeps a follow target over the player at a fixed height and, while rotation is switched on,
 * orbits this object around a center point by an amount chosen from where the mouse sits across
 * the screen; a public method flips rotation on and off.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
    public float rotateTo;

    public bool rotate;

    public float waitToRotate;

    public Transform center;

    public Transform follow;

    // Update is called once per frame
    void Update ()
    {
        // Height is the vertical gap between home and goal whatever their order, e.g. home y 2 and
        // goal y 9 give 7.
        follow.transform.position = new Vector3(GameControl.controlRef.inGame.Player.transform.position.x,
                                            Mathf.Abs(GameControl.controlRef.inGame.home.y-GameControl.controlRef.inGame.goal.y),
                                            GameControl.controlRef.inGame.Player.transform.position.z);

        if (rotate)
        {
            // A mouse exactly at mid-width takes the positive branch; the outer quarters double
            // the step.
            if (Input.mousePosition.x > Screen.width * .5f)
            {
                rotateTo = -2;
                if (Input.mousePosition.x > Screen.width * .75f)
                {
                    rotateTo = -4;
                }
            }
            else
            {
                rotateTo = 2;
                if (Input.mousePosition.x < Screen.width * .25f)
                {
                    rotateTo = 4;
                }
            }
            transform.RotateAround(center.position, Vector3.up, (rotateTo));
        }
    }

    public void toggleRotate()
    {
        if (rotate)
        {
            rotate = false;
        }
        else
        {
            rotate = true;
        }
    }
}
