/*
 * When the GameManager is loading a save, reapplies the saved door states and saved transforms to
 * this object's children. Both door records and position records find their target by child index.
 */
using UnityEngine;

public class ObjectLoader : MonoBehaviour
{
    private void Start()
    {
        //LOADS DOOR DATA
        if (GameManager.control.loading)
        {
            LoadScene();
        }
    }

    public void LoadScene()
    {
        bool check = true;
        for (int i = 0; i < GameManager.control.lists.doors.Count; i++)
        {
            DoorData data = GameManager.control.lists.doors[i];
            //so if doors dont match
            if (!check)
            {
                Debug.LogError("ERROR WHEN LOADING DOOR DATA");
            }
            check = false;

            // The saved index picks the child, so index 3 is the fourth child. An index past
            // childCount makes GetChild throw.
            GameObject door = transform.GetChild(data.index).gameObject;
            //load doors
            door.GetComponent<Door>().open = data.open;

            //if door is open, make it look like an open door
            if (door.GetComponent<Door>().open)
            {
                // An open door has its dark overlay hidden, its colliders switched off so it no
                // longer blocks, and is moved to the Background sorting layer with sprites[2]
                // shown.
                door.GetComponent<Door>().dark.SetActive(false);
                foreach (Collider2D c in door.GetComponents<Collider2D>())
                {
                    c.enabled = false;
                }
                door.GetComponent<SpriteRenderer>().sortingLayerName = "Background";
                door.GetComponent<SpriteRenderer>().sprite = door.GetComponent<Door>().sprites[2];
            }

            // The flags are restored after the open visuals, so they do not affect how the door
            // looks here.
            door.GetComponent<Door>().locked = data.locked;
            door.GetComponent<Door>().disabled = data.disabled;
            door.GetComponent<Door>().special = data.special;
            check = true;
        }
        Debug.Log("Loaded Doors");

        //LOAD OTHER POSITION DATA
        for (int i = 0; i < GameManager.control.lists.positions.Count; i++)
        {
            PositionData data = GameManager.control.lists.positions[i];
            //so if doors dont match
            if (!check)
            {
                Debug.LogError("ERROR WHEN LOADING DOOR DATA");
            }
            check = false;

            GameObject child = transform.GetChild(data.index).gameObject;
            //load objects
            child.transform.position = new Vector3(data.posX, data.posY, data.posZ);
            // Components are passed in x, y, z, w order, matching how the rotation was saved.
            child.transform.rotation = new Quaternion(data.rotX, data.rotY, data.rotZ, data.rotW);
            check = true;
        }
        Debug.Log("Loaded Other Objects");
    }


}
