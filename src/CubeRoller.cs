/*
 * Moves the player one grid unit per swipe or arrow key, relative to the camera's yaw, then makes
 * it fall one unit per wait until a block below grounds it. Each move clears grounded, stores the
 * previous spot, shifts the ball and calls fall, which locks out further moves through the drop
 * flag until the Fall coroutine finishes a step. CubeDamage sets grounded when the ball is
 * directly above a block; without that the ball keeps descending until it reaches height 0, where
 * it is sent back home. Input is ignored once the ball sits exactly on the goal.
 */
using UnityEngine;
using System.Collections;

public class CubeRoller : MonoBehaviour {

    public Transform ball;

    /// <summary>
    /// Seconds per one-unit step of a fall; also the delay before a reset to home.
    /// </summary>
    public float dropWait;

    public float dropHeight;

    public float rollWait;

    public Vector3 move;

    /// <summary>
    /// True while a fall step is pending; every move method does nothing while it is set.
    /// </summary>
    public bool drop;

    public Vector3 goBack;

    /// <summary>
    /// Written by CubeDamage when the ball is above a block; read at the end of each fall step.
    /// </summary>
    public bool grounded;

    public bool buttonDown;

    public float xStart;
    public float xCurrent;
    public float yStart;
    public float yCurrent;

    public Vector3 touchPosition;

    // Update is called once per frame
    public void Update () {
        if (ball.position != GameControl.controlRef.inGame.goal)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The press position is kept so the release can be measured against it.
                touchPosition = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(0))
            {
                // The larger of the horizontal and vertical drags wins; a tie goes to the vertical
                // test.
                if (Mathf.Abs(Mathf.Abs(Input.mousePosition.x) - Mathf.Abs(touchPosition.x)) > Mathf.Abs(Mathf.Abs(Input.mousePosition.y) - Mathf.Abs(touchPosition.y)))
                {
                    // The drag must reach twice the ball's x scale in pixels; with scale 1, a
                    // 2-pixel drag moves the ball and a 1-pixel drag does not.
                    if (Mathf.Abs(Mathf.Abs(Input.mousePosition.x) - Mathf.Abs(touchPosition.x)) >= ball.localScale.x * 2)
                    {
                        if (Input.mousePosition.x > touchPosition.x)
                        {
                            Right();
                        }
                        if (Input.mousePosition.x < touchPosition.x)
                        {
                            Left();
                        }
                    }
                }
                else if (Mathf.Abs(Mathf.Abs(Input.mousePosition.y) - Mathf.Abs(touchPosition.y)) >= ball.localScale.x * 2)
                {
                    if (Input.mousePosition.y > touchPosition.y)
                    {
                        Up();
                    }
                    if (Input.mousePosition.y < touchPosition.y)
                    {
                        Down();
                    }
                }
            }

            xCurrent = Input.mousePosition.x;
            yCurrent = Input.mousePosition.y;

            // Held keys are polled every frame, but the drop flag limits them to one move per fall
            // step; with two keys down the first one checked wins.
            if (Input.GetKey("up"))
            {
                Up();
            }
            if (Input.GetKey("down"))
            {
                Down();
            }
            if (Input.GetKey("left"))
            {
                Left();
            }
            if (Input.GetKey("right"))
            {
                Right();
            }
        }
    }

    public void Down()
    {
        if (!drop)
        {
            grounded = false;
            goBack = ball.transform.position;
            // Down is the camera-relative backward step: at yaw 0 to 45 or 315 to 360 it is -z,
            // 225 to 315 +x, 135 to 225 +z, otherwise -x.
            if (GameControl.controlRef.camera.rotation.eulerAngles.y <= 45 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 0 ||
                GameControl.controlRef.camera.rotation.eulerAngles.y >= 315 && GameControl.controlRef.camera.rotation.eulerAngles.y <= 360)
            {
                ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, ball.transform.position.z - 1);
            }
            else if (GameControl.controlRef.camera.rotation.eulerAngles.y < 315 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 225)
            {
                ball.transform.position = new Vector3(ball.transform.position.x +1, ball.transform.position.y, ball.transform.position.z);
            }
            else if (GameControl.controlRef.camera.rotation.eulerAngles.y < 225 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 135)
            {
                ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, ball.transform.position.z +1);
            }
            else
            {
                ball.transform.position = new Vector3(ball.transform.position.x - 1, ball.transform.position.y, ball.transform.position.z );
            }
            fall();
        }
    }

    public void Up()
    {
        if (!drop)
        {
            grounded = false;
            goBack = ball.transform.position;
            // Up is the opposite of Down in each yaw sector, e.g. +z when the camera faces near
            // yaw 0.
            if (GameControl.controlRef.camera.rotation.eulerAngles.y <= 45 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 0 ||
                GameControl.controlRef.camera.rotation.eulerAngles.y >= 315 && GameControl.controlRef.camera.rotation.eulerAngles.y <= 360)
            {
                ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, ball.transform.position.z + 1);
            }
            else if (GameControl.controlRef.camera.rotation.eulerAngles.y < 315 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 225)
            {
                ball.transform.position = new Vector3(ball.transform.position.x - 1, ball.transform.position.y, ball.transform.position.z);
            }
            else if (GameControl.controlRef.camera.rotation.eulerAngles.y < 225 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 135)
            {
                ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, ball.transform.position.z - 1);
            }
            else
            {
                ball.transform.position = new Vector3(ball.transform.position.x + 1, ball.transform.position.y, ball.transform.position.z);
            }
            fall();
        }
    }

    public void Left()
    {
        if (!drop)
        {
            grounded = false;
            goBack = ball.transform.position;
            // Left and Right use the same sector table as CubeLoader.leftBlock and rightBlock, so
            // a block shifts the way the ball would.
            if (GameControl.controlRef.camera.rotation.eulerAngles.y <= 45 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 0 ||
                GameControl.controlRef.camera.rotation.eulerAngles.y >= 315 && GameControl.controlRef.camera.rotation.eulerAngles.y <= 360)
            {
                ball.transform.position = new Vector3(ball.transform.position.x - 1, ball.transform.position.y, ball.transform.position.z);
            }
            else if (GameControl.controlRef.camera.rotation.eulerAngles.y < 315 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 225)
            {
                ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, ball.transform.position.z - 1);
            }
            else if (GameControl.controlRef.camera.rotation.eulerAngles.y < 225 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 135)
            {
                ball.transform.position = new Vector3(ball.transform.position.x + 1, ball.transform.position.y, ball.transform.position.z);
            }
            else
            {
                ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, ball.transform.position.z + 1);
            }
            fall();
        }
    }

    public void Right()
    {
        if (!drop)
        {
            grounded = false;
            goBack = ball.transform.position;
            if (GameControl.controlRef.camera.rotation.eulerAngles.y <= 45 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 0 ||
                GameControl.controlRef.camera.rotation.eulerAngles.y >= 315 && GameControl.controlRef.camera.rotation.eulerAngles.y <= 360)
            {
                ball.transform.position = new Vector3(ball.transform.position.x + 1, ball.transform.position.y, ball.transform.position.z);
            }
            else if (GameControl.controlRef.camera.rotation.eulerAngles.y < 315 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 225)
            {
                ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, ball.transform.position.z + 1);
            }
            else if (GameControl.controlRef.camera.rotation.eulerAngles.y < 225 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 135)
            {
                ball.transform.position = new Vector3(ball.transform.position.x - 1, ball.transform.position.y, ball.transform.position.z);
            }
            else
            {
                ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, ball.transform.position.z - 1);
            }
            fall();
        }
    }

    public void fall()
    {
        drop = true;
        // Distance is the ball's x truncated toward zero, e.g. 4.0 gives 4 and -0.5 gives 0.
        GameControl.controlRef.distance = (int)ball.transform.position.x;
        // Each step starts a fresh coroutine, so a long fall is a chain of them rather than one
        // loop.
        StartCoroutine(Fall());
    }

    IEnumerator Fall()
    {
        bool stop = false;
        // At or below y 0, or on home, the player is reset to home after one extra wait; the
        // loader's dropping flag is cleared only once its block is gone, as a falling block ends
        // its own drop.
        if (ball.position.y <= 0 || ball.transform.position == GameControl.controlRef.inGame.home)
        {
            yield return new WaitForSeconds(dropWait);
            ball.position = GameControl.controlRef.inGame.home;
            stop = true;
            GameControl.controlRef.distance = (int)ball.transform.position.x;
            if (GameControl.controlRef.controlRefLoader.addedBlock == null)
            {
                GameControl.controlRef.controlRefLoader.dropping = false;
            }
        }
        // A reset still waits this second step, so it takes two dropWaits, and stop keeps it from
        // sinking below home.
        yield return new WaitForSeconds(dropWait);
        // Grounded is checked after the wait, giving CubeDamage's Update time to set it; e.g.
        // stepping at height 3 onto a column whose top block is at y 0 descends to 1 and stops
        // there.
        if (grounded)
        {
            stop = true;
        }
        // Drop is cleared and, if the ball keeps sinking, set again by fall in the same call, so
        // input only returns once it stops.
        drop = false;
        if (!stop)
        {
            ball.position = new Vector3(ball.position.x, ball.position.y-1, ball.position.z);
            fall();
        }
    }
}
