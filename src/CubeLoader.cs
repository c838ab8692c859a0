/*
 * Lets the player spend stocked blocks: each add spawns a block beside the player at a fixed
 * height, which then drops one unit per step while two buttons shift it sideways. Sideways and
 * spawn directions are taken relative to the camera's yaw, split into four 90-degree sectors, so
 * the controls follow what the screen shows. While a drop runs, pressing add again speeds it to
 * near-instant; when the block lands it is retagged so later drops treat it as solid, and the step
 * time is restored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CubeLoader : MonoBehaviour {

    public int x;
    public int y;
    public int z;

    public Transform cube;

    public Transform ball;

    public Transform cubeLoader;

    public float dropWait;

    public int blockDensity;

    public int dropHeight;

    public bool dropping;

    public Button leftB;

    public Button rightB;

    public Transform addedBlock;

    public Text Add;

    public bool drop;

    /// <summary>
    /// Holds the configured step time so a sped-up drop can put it back.
    /// </summary>
    public float dropSave;

    public void Start()
    {
        dropSave = dropWait;
    }

    public void leftBlock()
    {
        // Yaw 0 to 45 or 315 to 360 moves left along -x, 225 to 315 along -z, 135 to 225 along +x,
        // and the remaining 45 to 135 along +z; rightBlock mirrors each.
        if (GameControl.controlRef.camera.rotation.eulerAngles.y <= 45 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 0 ||
                GameControl.controlRef.camera.rotation.eulerAngles.y >= 315 && GameControl.controlRef.camera.rotation.eulerAngles.y <= 360)
        {
            addedBlock.transform.position = new Vector3(addedBlock.transform.position.x - 1, addedBlock.transform.position.y, addedBlock.transform.position.z);
        }
        else if (GameControl.controlRef.camera.rotation.eulerAngles.y < 315 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 225)
        {
            addedBlock.transform.position = new Vector3(addedBlock.transform.position.x, addedBlock.transform.position.y, addedBlock.transform.position.z-1);
        }
        else if (GameControl.controlRef.camera.rotation.eulerAngles.y < 225 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 135)
        {
            addedBlock.transform.position = new Vector3(addedBlock.transform.position.x +1, addedBlock.transform.position.y, addedBlock.transform.position.z);
        }
        else
        {
            addedBlock.transform.position = new Vector3(addedBlock.transform.position.x, addedBlock.transform.position.y,  addedBlock.transform.position.z+1);
        }
    }

    public void rightBlock()
    {
        if (GameControl.controlRef.camera.rotation.eulerAngles.y <= 45 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 0 ||
                GameControl.controlRef.camera.rotation.eulerAngles.y >= 315 && GameControl.controlRef.camera.rotation.eulerAngles.y <= 360)
        {
            addedBlock.transform.position = new Vector3(addedBlock.transform.position.x + 1, addedBlock.transform.position.y, addedBlock.transform.position.z);
        }
        else if (GameControl.controlRef.camera.rotation.eulerAngles.y < 315 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 225)
        {
            addedBlock.transform.position = new Vector3(addedBlock.transform.position.x, addedBlock.transform.position.y, addedBlock.transform.position.z +1);
        }
        else if (GameControl.controlRef.camera.rotation.eulerAngles.y < 225 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 135)
        {
            addedBlock.transform.position = new Vector3(addedBlock.transform.position.x - 1, addedBlock.transform.position.y, addedBlock.transform.position.z);
        }
        else
        {
            addedBlock.transform.position = new Vector3(addedBlock.transform.position.x, addedBlock.transform.position.y, addedBlock.transform.position.z -1 );
        }
    }

    public void addBlock()
    {
        // A second press during a drop only requests the fast finish; the dropping flag stops
        // another block from spawning.
        if (dropping)
        {
            drop = true;
        }
        // An empty stock adds nothing.
        if (!dropping && GameControl.controlRef.blockCount > 0)
        {     
            StartCoroutine(AddBlock());  
        }        
    }

    IEnumerator AddBlock()
    {
        dropping = true;
        Add.text = "Drop";
        // The block is paid for before it spawns, so a block destroyed mid-drop is still spent.
        GameControl.controlRef.blockCount--;      
        // Spawns one unit to the camera-relative right of the ball, the same way rightBlock moves;
        // e.g. at yaw 270 a ball at (3,1,5) gets a block at (3, dropHeight, 6).
        if (GameControl.controlRef.camera.rotation.eulerAngles.y <= 45 && GameControl.controlRef.camera.rotation.eulerAngles.y >=0 ||
                GameControl.controlRef.camera.rotation.eulerAngles.y >= 315 && GameControl.controlRef.camera.rotation.eulerAngles.y <= 360)
        {
            addedBlock = (Transform)Instantiate(cube.transform, new Vector3(ball.position.x + 1, dropHeight, ball.position.z), Quaternion.identity);
        }
        else if (GameControl.controlRef.camera.rotation.eulerAngles.y < 315 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 225)
        {
            addedBlock = (Transform)Instantiate(cube.transform, new Vector3(ball.position.x, dropHeight, ball.position.z+1), Quaternion.identity);
        }
        else if (GameControl.controlRef.camera.rotation.eulerAngles.y < 225 && GameControl.controlRef.camera.rotation.eulerAngles.y >= 135)
        {
            addedBlock = (Transform)Instantiate(cube.transform, new Vector3(ball.position.x -1 , dropHeight, ball.position.z), Quaternion.identity);
        }
        else
        {
            addedBlock = (Transform)Instantiate(cube.transform, new Vector3(ball.position.x, dropHeight, ball.position.z - 1), Quaternion.identity);
        }
        // With worldPositionStays false the spawn coordinates are kept as local ones under
        // cubeLoader.
        addedBlock.SetParent(cubeLoader.transform, false);
        // The tmp tag keeps the falling block out of the delete-tagged list, so Fall never tests
        // it against itself.
        addedBlock.tag = "tmp";
        // The sideways buttons work only while a block is in the air.
        leftB.interactable = true;
        rightB.interactable = true;
        addedBlock.GetComponent<CubeDamage>().fall = true;
        // Each step waits half of dropWait before and after moving, so one unit takes a full
        // dropWait. A block tapped away or landed inside another is gone and ends the drop.
        while (addedBlock != null && addedBlock.GetComponent<CubeDamage>().fall)
        {
            yield return new WaitForSeconds(dropWait*.5f);
            // Blocks are listed each step, so ones destroyed or landed meanwhile are accounted
            // for.
            GameObject[] blocks = GameObject.FindGameObjectsWithTag("delete");
            if (addedBlock != null)
            {
                addedBlock.GetComponent<CubeDamage>().Fall(blocks);
            }
            if (drop)
            {
                // Remaining steps then run almost every frame.
                dropWait = .00005f;
            }
            yield return new WaitForSeconds(dropWait*.5f);
        }
        if (addedBlock != null)
        {
            // A landed block joins the delete-tagged set that later drops stand on.
            addedBlock.tag = "delete";
        }
        leftB.interactable = false;
        rightB.interactable = false;
        dropping = false;
        Add.text = "Add Block";
        if (drop)
        {
            // Restores the normal step time for the next drop.
            dropWait = dropSave;
            drop = false;
        }
    }
}
