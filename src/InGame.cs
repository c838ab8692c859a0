/*
 * Builds and runs a chain of bridge-building levels in a 3D scene, reading and writing shared
 * board sizes, distance and block count on GameControl.controlRef. Progress picks random board
 * sizes from tiers keyed by distance, then loadLevel places a start column, an end column and
 * loose cubes, and loadEnv lays water and ground tiles under Env. Update refreshes the counters
 * and detects the player standing on the goal spot. When modules is nonzero, Update also keeps one
 * Ocean coroutine at a time nudging Env around. Winning runs quickFade, which clears objects
 * tagged tmp and delete and calls Progress again, and at distances 0 and 100 through 600 Progress
 * also starts the timed dialogue scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGame : MonoBehaviour {

    public Transform waterElement;
	public Transform startBlock;
	public Transform endBlock;
	public Transform cube;
	public Transform Player;
	/// <summary>
	/// Gap along x between the start and end columns; endDistance is the current distance plus
	/// this.
	/// </summary>
	public int travel;
	public int endDistance;
	public Text blockCount;
	public Text distance;
    public Text talk;
    /// <summary>
    /// Spot one unit above the start column's top, where the player is placed.
    /// </summary>
    public Vector3 home;
	/// <summary>
	/// Spot one unit above the end column's top; Update counts a win when the player's position
	/// equals it.
	/// </summary>
	public Vector3 goal;
	public Transform Env;
	public Transform water;
	public Transform ground;
    public List<Transform> waterGroup;
    /// <summary>
    /// Seconds Ocean waits before each of its two moves, so one cycle lasts twice this.
    /// </summary>
    public float waitPerFlow;
    /// <summary>
    /// True while an Ocean coroutine runs; Update starts no other until it is cleared.
    /// </summary>
    public bool flowing;
    public Image fade;
    /// <summary>
    /// Added to boardX and boardZ when scaling Env.
    /// </summary>
    public int extra;
    /// <summary>
    /// Zero gives a single water and ground piece and no drift; otherwise loadEnv lays 2×modules+1
    /// tiles per side.
    /// </summary>
    public int modules;
    public string dialogue;
    /// <summary>
    /// Set on reaching the goal so gameSet runs once; quickFade clears it after the next level is
    /// built.
    /// </summary>
    public bool gameWon;
    public Toggle Music;

    void Start()
    {
        Progress();
        talk.text = string.Empty;
    }

    public void toggleMusic()
    {
        // Flips the shared music flag and fades the music the matching way.
        if (GameControl.controlRef.music)
        {
            GameControl.controlRef.music = false;
            GameControl.controlRef.controlRefSound.fadeOut();
        }
        else
        {
            GameControl.controlRef.music = true;
            GameControl.controlRef.controlRefSound.fadeIn();
        }
    }

    public void exit()
    {
        Application.Quit();
    }

    void Update()
	{
		blockCount.text = "Blocks: " + GameControl.controlRef.blockCount;
		distance.text = "Distance: " + GameControl.controlRef.distance;

		// Unity's Vector3 equality allows only a tiny tolerance, so the player must stand on goal
		// itself; gameWon blocks repeat calls while the fade runs.
		if (Player.position == goal && !gameWon)
        {
            gameWon = true;
            gameSet();
        }

        else if (!flowing && modules > 0)
        {
            flowing = true;
            StartCoroutine(Ocean());
        }
    }

	void loadLevel()
	{
		// Created at the origin, then moved: x is the distance, y a whole number from 0 to
		// boardY+4 (the int Random.Range excludes its max), z a whole number from -boardZ/2 up to
		// below boardZ/2.
		Transform box = (Transform)Instantiate(startBlock, new Vector3(0,0,0), Quaternion.identity);
		box.transform.position = new Vector3 (GameControl.controlRef.distance, Random.Range(0, GameControl.controlRef.boardY + 5), (Random.Range(-GameControl.controlRef.boardZ / 2, GameControl.controlRef.boardZ / 2)));
		Player.transform.position = new Vector3 (GameControl.controlRef.distance, box.transform.position.y + 1, box.transform.position.z);
		home = Player.transform.position;

		// Fills the column under the start block from y 0 to one below its top, so a block at y 3
		// gets three more beneath it.
		for (int i = 0; i < box.transform.position.y; i++)
		{
			Instantiate (startBlock, new Vector3 (box.transform.position.x, i, box.transform.position.z), Quaternion.identity);
		}

		Transform Goal = (Transform)Instantiate(endBlock, new Vector3(0,0,0), Quaternion.identity);

		// Example: distance 100 and travel 20 put the end column at x 120.
		endDistance = GameControl.controlRef.distance + travel;

		Goal.transform.position = new Vector3 (endDistance, Random.Range(0, GameControl.controlRef.boardY + 5), (Random.Range(-GameControl.controlRef.boardZ/2, GameControl.controlRef.boardZ/2)));
		goal = new Vector3 (endDistance, Goal.transform.position.y + 1, Goal.transform.position.z);

		for (int i = 0; i < Goal.transform.position.y; i++)
		{
			Instantiate (endBlock, new Vector3 (Goal.transform.position.x, i, Goal.transform.position.z), Quaternion.identity);
		}

		// When the block stock cannot span travel, loose cubes make up the shortfall, times boardY
		// when that is above 2: travel 20, blockCount 12 and boardY 3 give (20-12)×3 = 24 cubes.
		if (travel > GameControl.controlRef.blockCount)
		{
			int override_block_amt = (travel - GameControl.controlRef.blockCount);

			if (GameControl.controlRef.boardY > 2)
			{
				override_block_amt *= GameControl.controlRef.boardY;
			}

			for (int i = 0; i < override_block_amt; i++)
			{
				// Searched on every pass, so cubes placed earlier in this loop are counted if they
				// carry the delete tag; each object at the same x and z lifts the new cube one
				// unit, stacking them.
				GameObject[] gos = GameObject.FindGameObjectsWithTag ("delete");
				// Both bounds are ints, so x is a whole number from distance+1 to endDistance-1,
				// strictly between the two columns.
				float blockX = Random.Range (GameControl.controlRef.distance+1, endDistance);
				float blockY = 0;
                float blockZ = Random.Range(-GameControl.controlRef.boardZ / 2, GameControl.controlRef.boardZ / 2);

                foreach (GameObject go in gos)
                {
                    Transform t = go.GetComponent<Transform>();
                    if (t.position.x == blockX)
                    {
                        if (t.position.z == blockZ)
                        {
                            blockY++;
                        }
                    }
                }

				Transform BuildBlock = (Transform)Instantiate (cube, new Vector3 (blockX, blockY, blockZ), Quaternion.identity);
				// With worldPositionStays false, the coordinates become local to the loader's
				// transform.
				BuildBlock.SetParent (GameControl.controlRef.controlRefLoader.transform, false);
			}
		}

		// Runs after home and goal are set, since loadEnv centers Env between them.
		loadEnv ();

        if (GameControl.controlRef.boardY > 2)
        {
            // On taller boards, talkCube destroys the delete-tagged objects and builds its cube of
            // blocks.
            talkCube();
        }
	}

	void loadEnv()
    {
        if (modules > 0)
        {
            // Shrinks boardX, then boardZ, to a multiple of modules so the tile width divides
            // evenly: boardX 7 with modules 3 becomes 6. The trimmed sizes stay in GameControl.
            while (GameControl.controlRef.boardX % modules != 0 && GameControl.controlRef.boardX > 0)
            {
                GameControl.controlRef.boardX--;
            }

            while (GameControl.controlRef.boardZ % modules != 0 && GameControl.controlRef.boardZ > 0)
            {
                GameControl.controlRef.boardZ--;
            }
        }

        // Centers Env half a unit past the midpoint of home and goal in x: home.x 100 and goal.x
        // 120 give 110.5.
        float x = ((home.x+goal.x) * 0.5f)+0.5f;
        float y = Env.transform.position.y;
        float z = 0.5f;
        Env.transform.position = new Vector3(x, y, z);
        Env.transform.localScale = new Vector3(GameControl.controlRef.boardX + extra, GameControl.controlRef.boardY-1, GameControl.controlRef.boardZ + extra);

        if (modules > 0)
        {
            float xwidth = GameControl.controlRef.boardX / modules;
            float ywidth = GameControl.controlRef.boardY;
            float zwidth = GameControl.controlRef.boardZ / modules;

            // Steps from -boardX to boardX by xwidth, giving 2×modules+1 positions per axis:
            // boardX 6 and modules 3 give width 2 and x at -6, -4 … 6, so 7×7 tiles of water and
            // ground.
            for (float i = -GameControl.controlRef.boardX; i <= GameControl.controlRef.boardX; i+= xwidth)
            {
                for (float j = -GameControl.controlRef.boardZ; j <= GameControl.controlRef.boardZ; j+= zwidth)
                {
                    // Water height is a whole number from 0 to ywidth-1, bumped to even so half of
                    // it, used as y, is whole; with boardY 3 heights are 0 or 2.
                    float rand = Random.Range(0, (int)ywidth);
                    if (rand % 2 != 0)
                    {
                        rand += 1;
                    }
                    Transform Ocean = (Transform)Instantiate(water, new Vector3(i, rand/2, j), Quaternion.identity);
                    Ocean.SetParent(Env.transform, false);
                    // The tmp tag lets quickFade destroy it.
                    Ocean.tag = "tmp";
                    Ocean.transform.localScale = new Vector3(xwidth, rand, zwidth);
                    waterGroup.Add(Ocean);
                    Transform Grass = (Transform)Instantiate(ground, new Vector3(i, 0, j), Quaternion.identity);
                    Grass.SetParent(Env.transform, false);
                    Grass.tag = "tmp";
                    Grass.transform.localScale = new Vector3(xwidth, ground.transform.localScale.y, zwidth);
                }
            }
        }

        else
        {
            // Without modules, one water and one ground piece sit at Env's origin.
            Transform Ocean = (Transform)Instantiate(water, new Vector3(0, 0.5f, 0), Quaternion.identity);
            Ocean.SetParent(Env.transform, false);
            Ocean.tag = "tmp";
            waterGroup.Add(Ocean);
            Transform Grass = (Transform)Instantiate(ground, new Vector3(0, 0, 0), Quaternion.identity);
            Grass.SetParent(Env.transform, false);
            Grass.tag = "tmp";
        }
    }

    IEnumerator Ocean()
    {

        yield return new WaitForSeconds(waitPerFlow);

        // Range(0,4) yields 0 to 3, so x moves +1 one time in four and -1 otherwise; the z step
        // below only ever adds.
        if (Random.Range(0, 4) == 0)
        {
            Env.transform.position = new Vector3(Env.transform.position.x+1, Env.transform.position.y, Env.transform.position.z);
        }

        else
        {
            Env.transform.position = new Vector3(Env.transform.position.x-1, Env.transform.position.y, Env.transform.position.z);
        }

        yield return new WaitForSeconds(waitPerFlow);

        if (Random.Range(0, 4) == 0)
        {
            Env.transform.position = new Vector3(Env.transform.position.x, Env.transform.position.y, Env.transform.position.z+1);
        }

        // Cleared last, so Update starts the next cycle only after both waits.
        flowing = false;
    }

    public void gameSet()
    {
        StartCoroutine(quickFade());
    }

    public void Talk()
    {
        StartCoroutine(startTalk());
    }

    IEnumerator quickFade()
    {
        // Fades the overlay in over one second. While it is up, every tmp and delete object is
        // destroyed and Progress builds the next level, then it fades back.
        fade.CrossFadeAlpha(255, 1, false);

        yield return new WaitForSeconds(1);
        GameObject[] levelParts = GameObject.FindGameObjectsWithTag("tmp");
        waterGroup.Clear();

        foreach (GameObject part in levelParts)
        {
            Destroy(part);
        }

        GameObject[] blocks = GameObject.FindGameObjectsWithTag("delete");
        waterGroup.Clear();

        foreach (GameObject block in blocks)
        {
            Destroy(block);
        }
        Progress();
        // Cleared only after Progress has placed the new goal.
        gameWon = false;
        yield return new WaitForSeconds(1);
        fade.CrossFadeAlpha(1, 1, false);
    }

    IEnumerator startTalk()
    {
        // waterElement sits on the goal during the dialogue and returns to (0, -2, 0) at the end.
        waterElement.position = goal;
        fade.CrossFadeAlpha(1, 1, false);
        yield return new WaitForSeconds(1);
        fade.CrossFadeAlpha(255, 1, false);
        yield return new WaitForSeconds(1);
        // The camera background turns white for the dialogue, which holds ten seconds before black
        // returns.
        GameControl.controlRef.camera.GetComponent<Camera>().backgroundColor = new Color (1f,1f,1f);
        talk.text = dialogue;
        // Replaces the delete-tagged objects with a cube of blocks beside the player.
        talkCube();
        fade.CrossFadeAlpha(1, 1, false);
        yield return new WaitForSeconds(10);
        fade.CrossFadeAlpha(255, 1, false);
        yield return new WaitForSeconds(1);
        GameControl.controlRef.camera.GetComponent<Camera>().backgroundColor = new Color(0f, 0f, 0f);
        talk.text = string.Empty;
        waterElement.position = new Vector3(0, -2, 0);
        fade.CrossFadeAlpha(1, 1, false);

        // Six hints of seven seconds each, 42 seconds in all, show only while distance is below
        // travel; the text is white for them and black afterwards.
        if (GameControl.controlRef.distance < travel)
        {
            talk.color = new Color(1, 1, 1);
            talk.text = "Swipe in direction you want to move.";
            yield return new WaitForSeconds(7);
            talk.text = "Build a path to reach the other side.";
            yield return new WaitForSeconds(7);
            talk.text = "Tap blocks to destroy and re-use them.";
            yield return new WaitForSeconds(7);
            talk.text = "Tap 'Add Block' on the bottom left to place a Block.";
            yield return new WaitForSeconds(7);
            talk.text = "Move falling blocks with 'Left' and 'Right' arrows.";
            yield return new WaitForSeconds(7);
            talk.text = "'Rotate Camera' to help place blocks and move where you want too.";
            yield return new WaitForSeconds(7);
            talk.text = string.Empty;
            talk.color = new Color(0, 0, 0);
        }
    }

    public void talkCube()
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag("delete");
        // Edge length is the floor of the cube root of the delete-object count, raised to that of
        // travel if smaller, then bumped until it divides by 3 or reaches 4. Example: 10 objects
        // and travel 20 both give 2, bumped to 3, so 27 cubes; 0 stays 0 and 5 stays 5.
        int calc = (int)Mathf.Pow(gos.Length, 1.0f / 3.0f);
        Debug.Log(calc);
        if (calc < (int)Mathf.Pow(travel, 1.0f / 3.0f))
        {
            calc = (int)Mathf.Pow(travel, 1.0f / 3.0f);
        }
        while (!(calc % 3 == 0) && calc < 4)
        {
            calc++;
        }

        // The found objects are destroyed before the new cubes go in.
        foreach (GameObject go in gos)
        {
            Destroy(go);
        }

        int offset_z = GameControl.controlRef.boardZ / 2;
        int offset_y = GameControl.controlRef.boardY / 2;
        int x_dim = calc;
        int y_dim = calc;
        int z_dim = calc;

        for (int i = 0; i < x_dim; i++)
        {
            for (int j = 0; j < y_dim; j++)
            {
                for (int k = 0; k < z_dim; k++)
                {
                    // Cubes fill a block starting two units ahead of the player in x, rising from
                    // y 0 and spreading from the player's z.
                    Transform t_cube = (Transform)Instantiate(cube, new Vector3(Player.position.x + i + 2,
                        j, Player.position.z + k), Quaternion.identity);
                    t_cube.SetParent(GameControl.controlRef.controlRefLoader.transform, false);
                }
            }
        }
    }

    public void Progress()
    {
        // Sets modules and board sizes before loadLevel uses them. The int Random.Range excludes
        // its max, so below distance 100 modules is 0 and boardY is 2, while boardX is 1 under 40
        // and 1 or 2 from 40.
        if (GameControl.controlRef.distance < 100)
        {
            modules = Random.Range(0, 1);

            if (GameControl.controlRef.distance < 40)
            {

                GameControl.controlRef.boardX = Random.Range(1, 2);
            }
            else
            {
                GameControl.controlRef.boardX = Random.Range(1, 3);
            }
            GameControl.controlRef.boardY = Random.Range(2, 3);
            GameControl.controlRef.boardZ = GameControl.controlRef.boardX;

        }

        else if (GameControl.controlRef.distance < 200)
        {
            modules = Random.Range(0, 2);
            GameControl.controlRef.boardX = Random.Range(1, 5);
            GameControl.controlRef.boardY = Random.Range(2, 3);
            GameControl.controlRef.boardZ = GameControl.controlRef.boardX;
        }

        else if (GameControl.controlRef.distance < 300)
        {
            modules = Random.Range(0, 3);
            GameControl.controlRef.boardX = Random.Range(2, 7);
            GameControl.controlRef.boardY = Random.Range(2, 3);
            GameControl.controlRef.boardZ = GameControl.controlRef.boardX;
        }

        else if (GameControl.controlRef.distance < 400)
        {
            modules = Random.Range(0, 4);
            GameControl.controlRef.boardX = Random.Range(3, 8);
            GameControl.controlRef.boardY = Random.Range(2, 3);
            GameControl.controlRef.boardZ = GameControl.controlRef.boardX;
        }

        else if (GameControl.controlRef.distance < 500)
        {
            modules = Random.Range(0, 5);
            GameControl.controlRef.boardX = Random.Range(4, 9);
            GameControl.controlRef.boardY = Random.Range(2, 4);
            GameControl.controlRef.boardZ = GameControl.controlRef.boardX;
        }

        else if (GameControl.controlRef.distance < 600)
        {
            modules = Random.Range(0, 6);
            GameControl.controlRef.boardX = Random.Range(5, 10);
            GameControl.controlRef.boardY = Random.Range(2, 4);
            GameControl.controlRef.boardZ = GameControl.controlRef.boardX;
        }

        else
        {
            // From 600 up, modules runs from 0 to boardX-2, so loadEnv's trimming always leaves a
            // nonzero tile width.
            GameControl.controlRef.boardX = Random.Range(6, 11);
            GameControl.controlRef.boardY = Random.Range(2, 5);
            GameControl.controlRef.boardZ = GameControl.controlRef.boardX;
            modules = Random.Range(0, GameControl.controlRef.boardX - 1);
        }

        loadLevel();

        // Dialogue plays only when distance equals one of these exact values.
        switch (GameControl.controlRef.distance)
        {
            case 0:
                dialogue = "Alluvium 3D";
                Talk();
                break;
            case 100:
                dialogue = "Glad you could make it, I didn't think you would show up. Everything is bliss.";
                Talk();
                break;
            case 200:
                dialogue = "See you here again same time tomorrow.";
                Talk();
                break;
            case 300:
                dialogue = "Look at this world we have created.";
                Talk();
                break;
            case 400:
                dialogue = "The things we create are balanced while we ourselves are not";
                Talk();
                break;
            case 500:
                dialogue = "Funny thing I heard today, someone said the world is round.";
                Talk();
                break;
            case 600:
                dialogue = "There is a group beyond the horizon they have made alot of cool things.";
                Talk();
                break;
        }
    }
}
