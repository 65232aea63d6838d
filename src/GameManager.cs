/*
 * Keeps a single manager alive across scene loads that holds the player's stats and inventory,
 * starts new games, and saves and loads them as JSON in a file under the persistent data path.
 * Save has every registered item, enemy, boss, door, throwable and position saver write its own
 * record into the shared ObjectList, drops entries that were destroyed, then copies in the player
 * stats and writes the whole list out. Load reads the file back into lists, restores the stats and
 * playerPos, raises the loading flag and switches to the saved scene, where other components read
 * lists and loading. If there is no save file, Load falls back to New. Die slows time briefly and
 * then reloads the last save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Holds the one surviving instance: Awake sets it on the first manager and destroys any later
    /// copy, so other scripts reach the manager through this field.
    /// </summary>
    public static GameManager control;
    /// <summary>
    /// Set by New, Load and GoToScene, and read in OnLevelWasLoaded to set the camera animator's
    /// Skip flag when scene 0 loads.
    /// </summary>
    public bool skipMenuAnimation;
    public GameObject player;
    public GameGuiManager guiManager;

    //INFORMATION THAT NEEDS TO BE SAVED
    public Vector3 playerPos;
    public int health;
    public int ammo;
    public int ammoInClip;
    public int healAmmo;
    public bool hasCandle;
    public bool hasGun;
    public bool hasMedkit;
    public bool hasBat;
    public int keys;
    public int specialKeys;
    public int bossesKilled;
    //HOLDS LIST OF SAVEDABLE OBJECTS, AND THE PREFABS FOR THEM
    public ObjectList lists;
    /// <summary>
    /// Prefab lists indexed by the saved id fields.
    /// </summary>
    public List<GameObject> itemPrefabs, enemyPrefabs, bossPrefabs, throwablePrefabs;
    /// <summary>
    /// Objects add themselves to these registries (Item.Start does this), and Save walks each one,
    /// calls its Save and prunes destroyed entries.
    /// </summary>
    public List<Enemy> enemies;
    public List<Item> items;
    public List<Boss> bosses;
    public List<Door> doors;
    public List<PositionSaver> objects;
    public List<Throwable> throwables;

    //LOAD CHECK
    public bool loading = false;

    private void Awake()
    {
        // A duplicate manager comes from a scene that also contains one; destroying it keeps the
        // original's state intact.
        if (control == null)
        {
            control = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (control != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Clears loading so the next level starts fresh instead of applying old saved records.
    /// </summary>
    public void New()
    {
        //RESETS ALL VALUES TO THE STARTING ONES AND STARTS GAME
        skipMenuAnimation = true;
        loading = false;
        bossesKilled = 0;
        health = 100;
        keys = 0;
        specialKeys = 0;
        ammo = 0;
        ammoInClip = 0;
        healAmmo = 0;
        hasCandle = false;
        hasGun = false;
        hasMedkit = false;
        hasBat = false;
        playerPos = new Vector3(0, 0, 0);
        GoToScene("LEVEL 1");
    }
    /// <summary>
    /// Each saved list is cleared before its objects append to it, so saving twice does not
    /// duplicate records.
    /// </summary>
    public void Save()
    {
        //CLEARS OUT OLD AND REPLACES WITH NEW DATA
        lists.items.Clear();
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                items[i].Save();
            }
            //REMOVE NULL VALUES (CAN HAPPEN IF ITEM IS DESTROYED ETC)
            else
            {
                // A destroyed Unity object compares equal to null. Removing index i shifts the
                // next entry down, so i-- revisits it: for [A, null, B], at i=1 the null is
                // removed, i returns to 0, then the loop's i++ makes it 1, which now points to B.
                items.Remove(items[i]);
                i--;
            }

        }
        Debug.Log("Saved Item Data");
        lists.enemies.Clear();
        for (int i = 0; i < enemies.Count; i++)
        {
            //REMOVE NULL VALUES (CAN HAPPEN IF ITEM IS DESTROYED ETC)
            if (enemies[i] != null)
            {
                enemies[i].Save();
            }
            else
            {
                enemies.Remove(enemies[i]);
                i--;
            }

        }
        Debug.Log("Saved Enemy Data");
        lists.bosses.Clear();
        for (int i = 0; i < bosses.Count; i++)
        {
            //REMOVE NULL VALUES (CAN HAPPEN IF ITEM IS DESTROYED ETC)
            if (bosses[i] != null)
            {
                bosses[i].Save();
            }
            else
            {
                bosses.Remove(bosses[i]);
                i--;
            }

        }
        Debug.Log("Saved Boss Data");
        lists.doors.Clear();
        for (int i = 0; i < doors.Count; i++)
        {
            //REMOVE NULL VALUES (CAN HAPPEN IF ITEM IS DESTROYED ETC)
            if (doors[i] != null)
            {
                doors[i].Save();
            }
            else
            {
                doors.Remove(doors[i]);
                i--;
            }

        }
        Debug.Log("Saved Door Data");
        lists.throwables.Clear();
        for (int i = 0; i < throwables.Count; i++)
        {
            //REMOVE NULL VALUES (CAN HAPPEN IF ITEM IS DESTROYED ETC)
            if (throwables[i] != null)
            {
                throwables[i].Save();
            }
            else
            {
                throwables.Remove(throwables[i]);
                i--;
            }

        }
        Debug.Log("Saved Throwable Data");
        lists.positions.Clear();
        for (int i = 0; i < objects.Count; i++)
        {
            //REMOVE NULL VALUES (CAN HAPPEN IF ITEM IS DESTROYED ETC)
            if (objects[i] != null)
            {
                objects[i].Save();
            }
            else
            {
                objects.Remove(objects[i]);
                i--;
            }

        }
        Debug.Log("Saved Extra Position Data");
        lists.player.bossesKilled = bossesKilled;
        lists.player.health = health;
        // The position comes from the live player transform, not from the playerPos field.
        lists.player.playerX = player.transform.position.x;
        lists.player.playerY = player.transform.position.y;
        lists.player.playerZ = player.transform.position.z;
        lists.player.ammo = ammo;
        lists.player.ammoInClip = ammoInClip;
        lists.player.healAmmo = healAmmo;
        lists.player.hasCandle = hasCandle;
        lists.player.hasGun = hasGun;
        lists.player.hasMedkit = hasMedkit;
        lists.player.hasBat = hasBat;
        lists.player.keys = keys;
        // Records the active scene so Load can return to it.
        lists.player.scene = SceneManager.GetActiveScene().name;
        lists.player.specialKeys = specialKeys;
        Debug.Log("Saved Player Data");

        // Overwrites any earlier save in the same file.
        File.WriteAllText(Application.persistentDataPath + "/Save.ken", JsonUtility.ToJson(lists));
        Debug.Log("Finished Saving Data");
    }
    /// <summary>
    /// loading is raised before the scene switch so that ObjectLoader.Start in the new scene
    /// applies the saved door and position records.
    /// </summary>
    public void Load()
    {
        // LOAD NEW LEVEL
        loading = true;
        skipMenuAnimation = true;
        if (File.Exists(Application.persistentDataPath + "/Save.ken"))
        {
            ObjectList data = JsonUtility.FromJson<ObjectList>(File.ReadAllText(Application.persistentDataPath + "/Save.ken"));
            // Replacing lists hands the saved records to the loaders in the next scene.
            lists = data;
            //ATTACH VALUES
            bossesKilled = data.player.bossesKilled;
            health = data.player.health;
            keys = data.player.keys;
            specialKeys = data.player.specialKeys;
            ammo = data.player.ammo;
            ammoInClip = data.player.ammoInClip;
            healAmmo = data.player.healAmmo;
            hasCandle = data.player.hasCandle;
            hasGun = data.player.hasGun;
            hasMedkit = data.player.hasMedkit;
            hasBat = data.player.hasBat;
            // Only playerPos is set here; this method does not move the player object.
            playerPos = new Vector3(data.player.playerX, data.player.playerY, data.player.playerZ);
            Debug.Log("Loaded last saved game");
            GoToScene(data.player.scene);
        }
        //RESET EVERYTHING
        else
        {
            New();
        }
    }
    public void Quit()
    {
        Application.Quit();
    }

    public void GoToScene(string scene)
    {
        //DEFAULT SCALE AND LOADS GIVEN SCENE
        skipMenuAnimation = true;
        // Pause and Die change the time scale, so it is reset to 1 before each scene change.
        Time.timeScale = 1f;
        Debug.Log("Going to scene: " + scene);
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// level is the build index of the scene that was loaded.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        //LOAD MENU TO LEVEL
        if (level == 0 && skipMenuAnimation)
        {
            Camera.main.GetComponent<Animator>().SetBool("Skip", true);
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so at 0.3 the 0.5 seconds last about 1.67 real seconds
    /// before the reload. Load runs New if no save exists.
    /// </summary>
    public IEnumerator Die()
    {
        Time.timeScale = 0.3f;
        yield return new WaitForSeconds(.5f);
        Load();
    }

}

//HOLDS DATA OF PLAYER
[System.Serializable]
public class PlayerData
{
    public int health;
    /// <summary>
    /// Saved as three floats and rebuilt into a Vector3 by Load.
    /// </summary>
    public float playerX, playerY, playerZ;
    public int keys;
    public int specialKeys;
    public int ammo;
    public int ammoInClip;
    public int healAmmo;
    public bool hasCandle;
    public bool hasGun;
    public bool hasMedkit;
    public bool hasBat;
    public int bossesKilled;
    public string scene;
}

//HOLDS CONFIGURATION OF ITEMS
[System.Serializable]
public class ItemData
{
    public float posX, posY, posZ;
    /// <summary>
    /// The four quaternion components, copied straight from the transform's rotation.
    /// </summary>
    public float rotX, rotY, rotZ, rotW;
    public int id;
    public string name;
}

//HOLDS CONFIGURATION OF ENEMIES
[System.Serializable]
public class EnemyData
{
    public float dirX;
    public float posX, posY, posZ;
    public float rotX, rotY, rotZ, rotW;
    public int health;
    public int id;
}

//HOLDS CONFIGURATION OF BOSS
[System.Serializable]
public class BossData
{
    public float dirX;
    public float posX, posY, posZ;
    public float rotX, rotY, rotZ, rotW;
    public int health;
    public int id;
}

//HOLDS CONFIGURATION OF DOORS
[System.Serializable]
public class DoorData
{
    /// <summary>
    /// ObjectLoader.LoadScene uses index as a child index under its own transform to find the door
    /// again.
    /// </summary>
    public int index;
    public bool open, locked, disabled, special;
    public int id;
}

//HOLDS CONFIGURATION OF THROWABLES
[System.Serializable]
public class ThrowableData
{
    public float posX, posY, posZ;
    public float rotX, rotY, rotZ, rotW;
    public int id;
}

//HOLDS CONFIGURATION OF ZERO HEALTH SPAWNS
[System.Serializable]
public class PositionData
{
    //NO IDS NEEDED, POSITION IS ALREADY SPAWNED
    public int index;
    public float posX, posY, posZ;
    public float rotX, rotY, rotZ, rotW;
}

//COLLECTION OF ALL LISTS TO BE SAVED
[System.Serializable]
public class ObjectList
{
    public List<EnemyData> enemies;
    public List<BossData> bosses;
    public List<ItemData> items;
    public List<DoorData> doors;
    public List<ThrowableData> throwables;
    public List<PositionData> positions;
    /// <summary>
    /// The single player record. Save fills it, and Load copies it back into the manager's fields.
    /// </summary>
    public PlayerData player;
}
