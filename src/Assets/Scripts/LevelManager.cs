/*
 * Builds and runs the numbered levels. Start takes the level number handed over by a "Playing"
 * object, or keeps the inspector value. levelSpawn clears the old bodies, spawns the new level's
 * bodies through put and place, and moves the player and wormhole to that level's start and goal
 * points. Update reads the player's PlayerControl flags and the wormhole's scale and sound. From
 * them it starts the wormhole sound, then shows the completion panel and records progress in
 * PlayerPrefs. next and menu are public entry points; next advances to the following level inside
 * the same scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{

    /// <summary>
    /// Prefabs that put instantiates; levelSpawn chooses which of them each level uses.
    /// </summary>
    public GameObject asteroid;
    public GameObject blackhole;
    public GameObject nebula;
    public GameObject planet;
    public GameObject station;
    /// <summary>
    /// These are moved or toggled in place rather than instantiated: levelSpawn repositions player
    /// and wormhole, and Update activates complete when a level is won.
    /// </summary>
    public GameObject player;
    public GameObject wormhole;
    public GameObject complete;
    /// <summary>
    /// Start overwrites currentLevel when a Playing object exists, and next advances it; maxLevels
    /// decides when a win is the last one (currentLevel+1 &gt; maxLevels).
    /// </summary>
    public int currentLevel;
    public int maxLevels;
    [HideInInspector]
    public Vector3 boost;
    [HideInInspector]
    public Vector3 ss;
    [HideInInspector]
    public Vector3 wh;

    void Start()
    {
        // The Playing object carries the chosen level in from elsewhere and is destroyed once
        // read; without it, the inspector value of currentLevel stands.
        if (GameObject.Find("Playing") != null)
        {
            currentLevel = GameObject.Find("Playing").GetComponent<selectedLevel>().selected;
            Destroy(GameObject.Find("Playing"));
        }
        // Spawning runs on every Start with whichever level was chosen; a number that has no case
        // sends levelSpawn to the Menu scene.
        levelSpawn(currentLevel);
    }

    void Update()
    {
        // Completion needs the player to have won, the wormhole's scale magnitude to be under 0.05
        // and its sound to have finished; the complete.activeSelf test stops the block from
        // running again on later frames while the panel is up.
        if (player.GetComponent<PlayerControl>().won && complete.activeSelf == false && GameObject.Find("Wormhole").transform.localScale.magnitude < 0.05f && GameObject.Find("Wormhole").GetComponent<AudioSource>().isPlaying == false)
        {
            // The panel is activated before its Canvas/Complete children are looked up below,
            // since GameObject.Find only returns active objects.
            complete.SetActive(true);
            Cursor.visible = true;
            GameObject.Find("Canvas/GameUI").SetActive(false);
            // Find returns null for an inactive Paused panel, so it is only hidden when it is
            // currently shown.
            if (GameObject.Find("Canvas/Paused"))
            {
                GameObject.Find("Canvas/Paused").SetActive(false);
            }
            // Progress only advances when the level just won is the highest unlocked one: with
            // unlocked at 5, winning level 5 stores 6, while replaying level 3 leaves 5. A missing
            // key reads as 0, which matches no level.
            if (PlayerPrefs.GetInt("unlocked") == currentLevel)
            {
                PlayerPrefs.SetInt("unlocked", currentLevel+1);
            }
            // With maxLevels 50, winning level 50 gives 51 > 50, so the final message and gold
            // image replace the Next button.
            if (currentLevel+1 > maxLevels)
            {
                GameObject.Find("Canvas/Complete/Message").GetComponent<Text>().text = "Congratulations, you've beaten Graviton!";
                GameObject.Find("Canvas/Complete/Next").SetActive(false);
                GameObject.Find("Canvas/Complete/Gold").GetComponent<Image>().enabled = true;
            }
        }
        else if (player.GetComponent<PlayerControl>().dead == false && player.GetComponent<PlayerControl>().won && GameObject.Find("Wormhole").GetComponent<AudioSource>().isPlaying == false)
        {
            // Reached when the player has won but the completion test fails. The sound starts only
            // while the wormhole is still near full size (scale magnitude above 0.9; an unscaled
            // (1,1,1) gives about 1.73). Between 0.05 and 0.9 neither branch acts.
            if (GameObject.Find("Wormhole").transform.localScale.magnitude > 0.9f)
            {
                GameObject.Find("Wormhole").GetComponent<AudioSource>().Play();
            }
        }
    }

    /// <summary>
    /// Maps level coordinates onto the z = 0 plane, which the spawned bodies, the player and the
    /// wormhole all share.
    /// </summary>
    Vector3 place(float x, float y)
    {
        return new Vector3(x, y, 0);
    }

    /// <summary>
    /// Instantiates a prefab at (args[0], args[1]) with no rotation. A third number scales x and y
    /// alike; a fourth gives separate x and y factors; z scale is reset to 1. A (1,1,1) prefab put
    /// with 0.8 ends at (0.8,0.8,1). Any other argument count logs an error and returns null. Every
    /// caller in levelSpawn ignores the returned object.
    /// </summary>
    GameObject put(GameObject thing, params float[] args)
    {
        if (args.Length == 2 || args.Length == 3 || args.Length == 4)
        {
            GameObject obj = Instantiate(thing, place(args[0], args[1]), Quaternion.identity) as GameObject;
            if (args.Length == 3)
            {
                obj.transform.localScale = new Vector3(obj.transform.localScale.x * args[2], obj.transform.localScale.y * args[2], 1);
            }
            else if (args.Length == 4)
            {
                obj.transform.localScale = new Vector3(obj.transform.localScale.x * args[2], obj.transform.localScale.y * args[3], 1);
            }
            return obj;
        }
        else
        {
            Debug.LogError("You fucked up the number of arguments in put()");
            return null;
        }
    }

    /// <summary>
    /// Rebuilds the scene for one level. It removes the objects tagged Planet, then one switch case
    /// sets wh, ss and boost and calls put for each body. Last, the player and wormhole are moved
    /// and boost is scaled. Called from Start and next.
    /// </summary>
    public void levelSpawn(int level)
    {
        // Destroy takes effect at the end of the frame, so the old bodies still exist while the
        // new ones are instantiated in this same call.
        GameObject[] planets = GameObject.FindGameObjectsWithTag("Planet");
        foreach (GameObject planetObj in planets)
        {
            Destroy (planetObj);
        }
        switch (level)
        {
            #region Spawner
            // Every case has the same shape: goal point, start point, boost vector, then the
            // bodies. The extra numbers given to put are scale factors, so 0.8 gives this planet
            // 80% of its prefab size.
            case (1):
                wh = place(7, -3);
                ss = place(-8, 0);
                boost = place(50, 0);
                put(planet, 0, 2, 0.8f);
                break;
            case (2):
                wh = place(2, -4);
                ss = place(-8, 0);
                boost = place(75, 0);
                put(planet, 3, 2, 0.8f);
                put(planet, 0, 0, 1.5f);
                break;
            case (3):
                wh = place(0, 4);
                ss = place(8, 0);
                boost = place(-20, 0);
                put(planet, -2, -2);
                break;
            case (4):
                wh = place(4, 0);
                ss = place(0, 0);
                boost = place(-30, 0);
                put(planet, -2, 0, 1.5f);
                put(planet, 4, -2);
                break;
            case (5):
                wh = place(4, -4);
                ss = place(-4, -4);
                boost = place(-5, 40);
                put(planet, -4, 0);
                put(planet, 2, 2, 1.5f);
                put(planet, 3, -2);
                break;
            case (6):
                wh = place(-2, -2);
                ss = place(0, 2);
                boost = place(0, 20);
                put(planet, 2, 0);
                put(planet, -2, 0, 0.75f);
                break;
            case (7):
                wh = place(-3, -3);
                ss = place(-3.5f, 2);
                boost = place(25, -25);
                put(planet, 1, 3, 0.75f);
                put(planet, 4, -3, 0.5f);
                put(planet, 2, 0, 0.55f);
                break;
            case (8):
                wh = place(0, 4.5f);
                ss = place(0, -4.75f);
                boost = place(0, -30);
                put(planet, -4, 0, 1.25f);
                put(planet, 4, 0, 2);
                break;
            case (9):
                wh = place(8, -0.5f);
                ss = place(-8, 1);
                boost = place(250, 0);
                put(planet, 0, 0, 0.75f);
                put(planet, -4, -3, 1);
                put(planet, 4, 3, 0.9f);
                break;
            case (10):
                wh = place(-8, 0);
                ss = place(8, 0);
                boost = place(0, -20);
                put(planet, 0, -1);
                put(planet, 0, 2);
                put(planet, 4, 1, 0.75f);
                break;
            case (11):
                wh = place(3, 3);
                ss = place(-3, -3);
                boost = place(30, 30);
                put(planet, -6, 2);
                put(planet, 7, -3, 0.75f);
                // First level to place an asteroid; levels 1 to 10 use planets only.
                put(asteroid, 0, 0);
                break;
            case (12):
                wh = place(3, -1);
                ss = place(-3, -1);
                boost = place(0, 30);
                put(planet, 5, 2);
                put(asteroid, -1, 1);
                break;
            case (13):
                wh = place(2, -4);
                ss = place(-2, 4);
                boost = place(0, -50);
                put(planet, -3, 0);
                put(planet, 2, 2, 1.5f);
                put(asteroid, 1.25f, -3);
                put(asteroid, 2.75f, -3);
                break;
            case (14):
                wh = place(-2.5f, 2.5f);
                ss = place(4, -4);
                boost = place(-40, 40);
                put(planet, -3, -3, 1.25f);
                put(planet, 3, 1, 0.75f);
                put(planet, -6, 2);
                put(asteroid, 2.5f, -2.5f);
                break;
            case (15):
                wh = place(0.25f, 1);
                ss = place(0, -3);
                boost = place(-40, 0);
                put(planet, 7, 2, 1);
                put(planet, 5, -2, 0.9f);
                put(planet, -3, -2, 1.1f);
                put(asteroid, -1, 1);
                put(asteroid, -0.25f, 0);
                break;
            case (16):
                wh = place(2.5f, 2);
                ss = place(-4, 0);
                boost = place(0, 5);
                put(planet, 0, 2);
                put(planet, -4, -2.5f, 1.5f);
                put(planet, 3, -3, 1.5f);
                put(asteroid, -5, 0.25f);
                put(asteroid, -3, 0.25f);
                put(asteroid, -4, 1);
                break;
            case (17):
                wh = place(8, 0);
                ss = place(-8, 0);
                boost = place(0, 30);
                put(planet, -4, 2);
                put(planet, -2, -2);
                put(planet, 4, -2, 1.25f);
                put(asteroid, 0, 0);
                put(asteroid, 0, 3.5f);
                put(asteroid, 0, -3.5f);
                break;
            case (18):
                wh = place(1.25f, 0);
                ss = place(-1.25f, 0);
                boost = place(-30, 0);
                put(planet, -4, 3, 0.95f);
                put(planet, 4, -3);
                put(asteroid, 0, 0);
                break;
            case (19):
                wh = place(0, -2);
                ss = place(0, 4);
                boost = place(0, -20);
                put(planet, 7, 3);
                put(planet, -6, 2);
                put(asteroid, 0, 0);
                put(asteroid, -1, 0);
                put(asteroid, 1, 0);
                break;
            case (20):
                wh = place(3, 3);
                ss = place(-8, -4);
                boost = place(0, 50);
                put(planet, 0, 0);
                put(planet, 3, -3, 1.2f);
                put(asteroid, 3, 1);
                put(asteroid, 4.73f, 4);
                put(asteroid, 1.27f, 4);
                put(asteroid, 3, 5);
                put(asteroid, 1.27f, 2);
                put(asteroid, 4.73f, 2);
                break;
            case (21):
                wh = place(0, -3);
                ss = place(6, 0);
                boost = place(-20, 20);
                put(planet, -3, 0);
                // First level with a black hole. A third number to put enlarges it, as in level
                // 24.
                put(blackhole, 0, 0);
                break;
            case (22):
                wh = place(-6, 0);
                ss = place(6, 0);
                boost = place(0, 30);
                put(planet, 0, 3);
                put(blackhole, 0, 0);
                break;
            case (23):
                wh = place(6, 0);
                ss = place(-5, 0);
                boost = place(0, -50);
                put(planet, 2, 0);
                put(planet, 5, -3);
                put(planet, -5, 3, 1.4f);
                put(asteroid, 4.75f, 0);
                put(blackhole, 7, -1);
                break;
            case (24):
                wh = place(-1.25f, -4);
                ss = place(1, -4);
                boost = place(30, 0);
                put(planet, -6, 2);
                put(blackhole, 0, 2, 2);
                put(asteroid, 0, -4);
                break;
            case (25):
                wh = place(0, 4.5f);
                ss = place(0, -4.5f);
                boost = place(0, 10);
                put(blackhole, -4, 1, 3);
                put(blackhole, 5, -2, 3);
                put(planet, -6, -2);
                put(planet, 5, 1, 1.3f);
                put(asteroid, 0, 0);
                break;
            case (26):
                wh = place(-2, 4);
                ss = place(2, 4);
                boost = place(-10, 0);
                put(planet, 7, 0);
                put(planet, -3, -3);
                put(asteroid, 0, 2);
                put(blackhole, 0, -1);
                break;
            case (27):
                wh = place(1, 2);
                ss = place(-6, -1);
                boost = place(100, 0);
                put(planet, 6, 3, 1.5f);
                put(planet, -4, -3, 1.75f);
                put(asteroid, 0, 1);
                put(asteroid, -0.25f, 2);
                put(blackhole, 3, -1, 4);
                break;
            case (28):
                wh = place(8, 2);
                ss = place(-8, -2);
                boost = place(40, 40);
                put(planet, -3, -4);
                put(planet, 1, 2);
                put(asteroid, 6.5f, 1.75f);
                put(blackhole, -8, 4);
                put(blackhole, 8, 4, 2);
                put(blackhole, 8, -4);
                put(blackhole, -8, -4);
                break;
            case (29):
                wh = place(-7, -4);
                ss = place(7, -4);
                boost = place(0, 40);
                put(planet, 0, 0, 1.25f);
                put(planet, -3, 1, 1.25f);
                put(planet, 1, -3);
                put(blackhole, 0, 3, 4);
                break;
            case (30):
                wh = place(6, 4);
                ss = place(-4, -4);
                boost = place(40, 40);
                put(planet, -6, 2, 1.5f);
                put(planet, 5, -1, 1.25f);
                put(blackhole, -1, 1, 1);
                put(blackhole, 1, -1, 1);
                put(asteroid, 0, 0);
                put(asteroid, 2, -2);
                put(asteroid, 3, -3);
                break;
            case (31):
                wh = place(0, -3);
                ss = place(-2, 0);
                boost = place(30, 0);
                put(planet, 7, 2, 0.75f);
                // First level with a nebula.
                put(nebula, -5, 1);
                break;
            case (32):
                wh = place(0, -4);
                ss = place(-8, -4);
                boost = place(30, 30);
                put(planet, 3, 2);
                put(blackhole, 0, 0);
                put(nebula, -4, 1);
                break;
            case (33):
                wh = place(3, 0);
                ss = place(-2, -4);
                boost = place(0, 50);
                put(planet, 7, -1);
                put(nebula, -5, 2);
                put(asteroid, 1, -1);
                put(asteroid, 1, 1);
                put(asteroid, -2, 1);
                break;
            case (34):
                wh = place(5.5f, 0);
                ss = place(-4, 4.5f);
                boost = place(-35, -15);
                put(nebula, 2, -3, 1);
                put(nebula, -5, -3);
                put(blackhole, -4, 0, 2);
                put(blackhole, 4, 0, 1.5f);
                break;
            case (35):
                wh = place(-4, 3);
                ss = place(-4, -3);
                boost = place(50, 0);
                put(planet, 6, 0);
                put(blackhole, 3, 0);
                put(nebula, 0, 0);
                put(nebula, 3, 3);
                break;
            case (36):
                wh = place(-6, -2);
                ss = place(6, 2);
                boost = place(-50, 0);
                put(planet, -4, 0, 0.5f);
                put(planet, -6, 3, 0.5f);
                put(nebula, 2, -3);
                put(asteroid, 0, 1);
                break;
            case (37):
                wh = place(0, -2);
                ss = place(-6, -4);
                boost = place(20, 40);
                put(blackhole, 0, 0);
                put(asteroid, 1, 0);
                put(asteroid, -2, -2);
                put(planet, 3, 2);
                put(nebula, -4, -1);
                break;
            case (38):
                wh = place(-4, 2);
                ss = place(-2, 2);
                boost = place(60, -20);
                put(planet, 0, 0);
                put(nebula, 4, 1);
                put(planet, 3, 4, 0.85f);
                break;
            case (39):
                wh = place(0, -2);
                ss = place(6, 3);
                boost = place(-80, 0);
                put(planet, -6, 0);
                put(asteroid, 0, -0.75f);
                put(asteroid, -1.25f, -1.5f);
                put(asteroid, 1.25f, -1.5f);
                put(blackhole, 0, 1, 3);
                put(nebula, 4, -1);
                break;
            case (40):
                wh = place(1.5f, 0);
                ss = place(-4, 0);
                boost = place(0, 38);
                put(blackhole, 0, 0, 1.5f);
                put(nebula, -2, -2.5f, 0.5f);
                put(asteroid, 3, 0);
                put(asteroid, 1.5f, 1.5f);
                put(asteroid, 1.5f, -1.5f);
                put(asteroid, 3, 1.5f);
                put(asteroid, 3, -1.5f);
                put(asteroid, -2, 2.5f);
                break;
            case (41):
                wh = place(-6, 4);
                ss = place(6, 4);
                boost = place(0, -30);
                put(planet, 0, 0);
                // First level with a station.
                put(station, 4, -4);
                break;
            case (42):
                wh = place(-4, 0);
                ss = place(4, 0);
                boost = place(0, 30);
                put(planet, 6, 2);
                put(blackhole, 0, 0, 2);
                put(station, 0, 2);
                put(asteroid, -2, 2);
                break;
            case (43):
                wh = place(8, 0);
                ss = place(-8, 0);
                boost = place(50, 0);
                put(planet, -2, -4);
                put(planet, 1, 3, 0.9f);
                put(planet, -6, -3);
                put(station, 0, 0);
                put(asteroid, 4, 0);
                put(asteroid, 2, 0);
                put(asteroid, -2, 0);
                put(asteroid, 4, 0);
                put(asteroid, -8, 2);
                put(asteroid, 4, -2);
                put(asteroid, -4, 0);
                break;
            case (44):
                wh = place(-4, 0);
                ss = place(4, 0);
                boost = place(20, 0);
                put(blackhole, 0, 0);
                put(station, 0, 3.5f);
                put(station, 0, -3.5f);
                put(planet, 6, -1);
                break;
            case (45):
                wh = place(0, -2.5f);
                ss = place(-7, -3);
                boost = place(80, 150);
                put(planet, 6, 1, 2);
                put(station, -3, 4);
                put(station, 3, 4);
                put(nebula, -6, -1);
                put(nebula, 4, -3);
                put(asteroid, 2, 1, 2);
                put(asteroid, -2, 1, 2);
                break;
            case (46):
                wh = place(0, -3);
                ss = place(-6, 0);
                boost = place(50, 0);
                put(blackhole, 0, 3, 2);
                put(planet, -5, -2);
                put(planet, 4, -1, 1);
                put(station, 6, 3);
                put(asteroid, -1.5f, -2);
                put(asteroid, -1.5f, -1);
                put(asteroid, -1.5f, -3);
                break;
            case (47):
                wh = place(8, -4);
                ss = place(8, 4);
                boost = place(-50, 0);
                put(planet, 0, 0);
                put(planet, 3, -1);
                put(blackhole, 0, 3);
                put(blackhole, 0, -3);
                put(station, -4, 0);
                break;
            case (48):
                wh = place(8, 0);
                ss = place(-8, -4);
                boost = place(0, 30);
                put(planet, 3, 3);
                put(nebula, -2, 3);
                put(station, -4, 0);
                put(blackhole, 2, 0, 2);
                break;
            case (49):
                wh = place(8, 0);
                ss = place(-7, -4);
                boost = place(0, 20);
                put(station, -3, 0);
                put(station, 1, 0);
                put(blackhole, 0, 2);
                put(blackhole, -4, 2);
                put(blackhole, -2, -2);
                put(blackhole, 2, -2);
                put(planet, -7, 1);
                put(planet, 3, 3, 0.75f);
                put(asteroid, 4.5f, 0);
                break;
            case (50):
                wh = place(6, -4);
                ss = place(-6, -4);
                boost = place(30, 30);
                put(blackhole, 6, 4, 3);
                put(station, 0, 0);
                put(planet, -6, 4);
                put(nebula, -3, 2);
                put(asteroid, 3, -2);
                break;
            // Any level without a case, such as 0 or 51, loads the Menu scene. The lines after the
            // switch still run with whatever wh, ss and boost already hold.
            default:
                Application.LoadLevel("Menu");
                break;
            #endregion
        }
        // The player and wormhole are existing objects, so they are repositioned here rather than
        // spawned by put.
        player.transform.position = ss;
        wormhole.transform.position = wh;
        // Each case writes boost at a quarter of its final size, and this scales it once per
        // levelSpawn call.
        boost *= 4;
    }

    public void next()
    {
        // won is cleared before respawning so Update's completion and wormhole-sound branches stop
        // firing for the new level. The panel is hidden after the new bodies are placed.
        // PlayerControl.onLaunch runs last, once start and goal are set.
        player.GetComponent<PlayerControl>().won = false;
        currentLevel++;
        levelSpawn(currentLevel);
        complete.SetActive(false);
        player.GetComponent<PlayerControl>().onLaunch();
    }

    public void menu()
    {
        // Expects an object named iAds with an AdControl component in the scene; its ad is hidden
        // before the Menu scene loads.
        GameObject.Find("iAds").GetComponent<AdControl>().hideAd();
        Application.LoadLevel("Menu");
    }
}
