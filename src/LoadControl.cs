/*
 * Spins the attached UI element about the screen center, two degrees per frame around z, and loads
 * scene Sc after about one full turn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadControl : MonoBehaviour {

    public float rotAngle;
    public Vector3 pivotPnt;
    public Vector3 pivotAxs;
    public float moveRate;
    public float timer;

    void Start()
    {
        startLoad();
    }

    void startLoad()
    {
        pivotPnt = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        pivotAxs = new Vector3(0, 0, 0.5f);
        moveRate = 2f;
        timer = Time.time;
    }

    void LateUpdate()
    {
        if (Time.time > timer)
        {
            this.GetComponent<RectTransform>().RotateAround(pivotPnt, pivotAxs, moveRate);
            rotSOverTime();
        }
    }

    public void rotSOverTime()
    {
        if (rotAngle <= 358f)
        {
            rotAngle += moveRate;
        }
        else
        {
            // Pushing timer to twenty times the current time stops the LateUpdate spin while the
            // scene loads.
            timer = Time.time*20;
            Application.LoadLevel("Sc");
        }
    }
}
