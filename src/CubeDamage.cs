/*
 * Gives each block its own tinted material, checks the player's position against it every frame,
 * and removes it when its health runs out or it ends up below ground. Standing on a block grounds
 * the player and starts a timed roll that, if the player stays put, takes one hit off the block
 * just as a click does. Dropped blocks move down through Fall, which the loader calls each step;
 * the block stops when it rests on another block or the floor, and is destroyed when it lands
 * inside one.
 */
using UnityEngine;
using System.Collections;

public class CubeDamage : MonoBehaviour {

    public Transform cube;

    public int cubeHealth;

    public ParticleEmitter particle;

    public Material toon;

    public bool start;

    public bool end;

    public bool roll;

    public float rollTime;

    public bool fall;

    public void Start()
    {
        // Instantiating the shared material gives this block its own copy, so recoloring it leaves
        // other blocks untouched.
        GetComponent<Renderer>().material = Instantiate(toon);
        if (start)
        {
            GetComponent<Renderer>().material.color = new Color(.45f, 1, .45f);
        }
        else if (end)
        {
            GetComponent<Renderer>().material.color = new Color(1, .45f, .45f);
        }
        else
        {
            // Gray shade scales with health: 4 gives 0.6, 2 gives 0.3, 0 gives black.
            GetComponent<Renderer>().material.color = new Color(cubeHealth * .15f, cubeHealth * .15f, cubeHealth * .15f);
        }
    }

    void Update()
    {     
        // Matches only on exact equality, so the player and blocks must sit on whole-unit
        // positions.
        if (GameControl.controlRef.inGame.Player.position.x == cube.position.x)
        {
            if (GameControl.controlRef.inGame.Player.position.y == cube.position.y + 1)
            {
                if (GameControl.controlRef.inGame.Player.position.z == cube.position.z)
                {
                    GameControl.controlRef.inGame.Player.GetComponent<CubeRoller>().grounded = true;
                    // The roll flag keeps a second timer from starting while one is pending.
                    if (!roll)
                    {
                        roll = true;
                        StartCoroutine(Roll());
                    }                   
                }
            }
        }

        // A player inside this block's cell is lifted one unit to stand on top of it.
        if (GameControl.controlRef.inGame.Player.position.x == cube.position.x)
        {
            if (GameControl.controlRef.inGame.Player.position.y == cube.position.y)
            {
                if (GameControl.controlRef.inGame.Player.position.z == cube.position.z)
                {
                    GameControl.controlRef.inGame.Player.GetComponent<CubeRoller>().grounded = true;
                    GameControl.controlRef.inGame.Player.position = new Vector3(GameControl.controlRef.inGame.Player.position.x, 
                                              GameControl.controlRef.inGame.Player.position.y+1, 
                                              GameControl.controlRef.inGame.Player.position.z);
                }
            }
        }

        // Resting on the floor ends a drop; the loader's loop reads this flag.
        if (cube.position.y == 0)
        {
            fall = false;
        }

        if (cube.position.y < 0)
        {
            fall = false;
            destroyCube();
        }
    }

    IEnumerator Roll()
    {
        // After rollTime, a player still on top costs the block one health, as a click would.
        yield return new WaitForSeconds(rollTime);
        {
            if (GameControl.controlRef.inGame.Player.position.x == cube.position.x)
            {
                if (GameControl.controlRef.inGame.Player.position.y == cube.position.y + 1)
                {
                    if (GameControl.controlRef.inGame.Player.position.z == cube.position.z)
                    {
                        OnMouseDown();
                    }
                }
            }
        }
        roll = false;
    }

    public void Fall(GameObject[] blocks)
    {
        cube.position = new Vector3(cube.position.x, cube.position.y-1, cube.position.z);

        // Only the blocks passed in are tested; the loader passes landed ones, and the falling
        // block itself carries a different tag so it is never among them.
        foreach(GameObject block in blocks)
        {
            Transform resting = block.GetComponent<Transform>();
            if (resting.position.x == cube.position.x)
            {
                // A block one unit below means this one now rests on it.
                if (resting.position.y+1 == cube.position.y)
                {
                    if (resting.position.z == cube.position.z)
                    {
                        fall = false;
                    }
                }
            }
            if (resting.position.x == cube.position.x)
            {
                // Sharing a cell with another block destroys this one.
                if (resting.position.y == cube.position.y)
                {
                    if (resting.position.z == cube.position.z)
                    {
                        fall = false;
                        destroyCube();
                    }
                }
            }
        }
    }

    public void OnMouseDown()
    {
        // Start and end blocks cannot be damaged.
        if (!start && !end)
        {
            cubeHealth--;
            GetComponent<Renderer>().material.color = new Color(cubeHealth * .15f, cubeHealth * .15f, cubeHealth * .15f);
            // Breaking a block adds one to the player's stock for later drops, e.g. health 1
            // clicked once reaches 0.
            if (cubeHealth == 0)
            {
                GameControl.controlRef.blockCount++;
                destroyCube();
            }
        }
    }

    public void destroyCube()
    {
        // If the player stands on this block, it must start falling before the block is gone;
        // disabling it stops its own Update from grounding the player again this frame.
        enabled = false;
        if (GameControl.controlRef.inGame.Player.position.x == cube.position.x)
        {
            if (GameControl.controlRef.inGame.Player.position.y == cube.position.y + 1)
            {
                if (GameControl.controlRef.inGame.Player.position.z == cube.position.z)
                {
                    GameControl.controlRef.inGame.Player.GetComponent<CubeRoller>().grounded = false;
                    GameControl.controlRef.inGame.Player.GetComponent<CubeRoller>().fall();
                }
            }
        }

        Destroy(gameObject);
    }
}
