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

            GameObject temp = transform.GetChild(data.index).gameObject;
            //load doors
            temp.GetComponent<Door>().open = data.open;

            //if door is open, make it look like an open door
            if (temp.GetComponent<Door>().open)
            {
                temp.GetComponent<Door>().dark.SetActive(false);
                foreach (Collider2D c in temp.GetComponents<Collider2D>())
                {
                    c.enabled = false;
                }
                temp.GetComponent<SpriteRenderer>().sortingLayerName = "Background";
                temp.GetComponent<SpriteRenderer>().sprite = temp.GetComponent<Door>().sprites[2];
            }

            temp.GetComponent<Door>().locked = data.locked;
            temp.GetComponent<Door>().disabled = data.disabled;
            temp.GetComponent<Door>().special = data.special;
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

            GameObject temp = transform.GetChild(data.index).gameObject;
            //load objects
            temp.transform.position = new Vector3(data.posX, data.posY, data.posZ);
            temp.transform.rotation = new Quaternion(data.rotX, data.rotY, data.rotZ, data.rotW);
            check = true;
        }
        Debug.Log("Loaded Other Objects");
    }


}
