/*
 * Rebuilds the saved scene content as children of this object. When GameManager.control.loading is
 * set, Start calls LoadScene. LoadScene clears the old children, then goes through the stored
 * lists of items, enemies, bosses and throwables. For each entry it spawns the prefab at that
 * entry's id index in the matching prefab list and restores its transform and, where saved, its
 * health. It clears the loading flag at the end.
 */
using UnityEngine;

public class EnvironmentLoader : MonoBehaviour
{
    void Start()
    {
        if(GameManager.control.loading)
        {
            LoadScene();
        }
    }

    public void ResetScene()
    {
        // Destroy is deferred to the end of the frame, so the child count and indices stay stable
        // while this loop runs.
        for (int i = 0; i < transform.childCount; ++i)
        {
            Destroy(transform.GetChild(i).gameObject);       
        }
    }

    public void LoadScene()
    {
        ResetScene();
        bool check = true;

        foreach(ItemData data in GameManager.control.lists.items)
        {
            if(check == false) Debug.LogError("ERROR WHEN LOADING ITEM DATA");
            check = false;
            // data.id is an index into itemPrefabs and has to be within its range.
            GameObject item = Instantiate(GameManager.control.itemPrefabs[data.id]);
            item.transform.position = new Vector3(data.posX, data.posY, data.posZ);
            // The saved raw quaternion components are put back directly instead of Euler angles.
            item.transform.rotation = new Quaternion(data.rotX, data.rotY, data.rotZ, data.rotW);
            item.GetComponent<Item>().name = data.name;
            item.transform.SetParent(transform);
            check = true;
        }
        Debug.Log("Loaded Items");

        foreach(EnemyData data in GameManager.control.lists.enemies)
        {
            if(check == false) Debug.LogError("ERROR WHEN LOADING ENEMY DATA");
            check = false;
            GameObject enemy = Instantiate(GameManager.control.enemyPrefabs[data.id]);
            // Health is set right after Instantiate, which is before the enemy's Start runs.
            enemy.GetComponent<Enemy>().health = data.health;
            // dirX is the saved facing, 1 or -1, and flips the enemy through its x scale.
            enemy.transform.localScale = new Vector3(data.dirX, 1, 1);
            enemy.transform.position = new Vector3(data.posX, data.posY, data.posZ);
            enemy.transform.rotation = new Quaternion(data.rotX, data.rotY, data.rotZ, data.rotW);
            enemy.transform.SetParent(transform);
            check = true;
        }
        Debug.Log("Loaded Enemies");

        foreach(BossData data in GameManager.control.lists.bosses)
        {
            if(check == false) Debug.LogError("ERROR WHEN LOADING BOSS DATA");
            check = false;
            GameObject boss = Instantiate(GameManager.control.bossPrefabs[data.id]);
            boss.GetComponent<Boss>().health = data.health;
            boss.transform.localScale = new Vector3(data.dirX, 1, 1);
            boss.transform.position = new Vector3(data.posX, data.posY, data.posZ);
            boss.transform.rotation = new Quaternion(data.rotX, data.rotY, data.rotZ, data.rotW);
            boss.transform.SetParent(transform);
            check = true;
        }
        Debug.Log("Loaded Bosses");

        foreach(ThrowableData data in GameManager.control.lists.throwables)
        {
            if(check == false) Debug.LogError("ERROR WHEN LOADING THROWABLE DATA");
            check = false;
            GameObject throwable = Instantiate(GameManager.control.throwablePrefabs[data.id]);
            throwable.transform.position = new Vector3(data.posX, data.posY, data.posZ);
            throwable.transform.rotation = new Quaternion(data.rotX, data.rotY, data.rotZ, data.rotW);
            throwable.transform.SetParent(transform);
            check = true;
        }
        Debug.Log("Loaded Throwables");

        // The flag is cleared last, so objects still starting this frame can still read it.
        GameManager.control.loading = false;
    }
}
