/*
 * Registers itself with the game manager on Start. Save copies its world position, rotation
 * quaternion and id into its one ThrowableData, then appends that same object to the manager's
 * save list on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class Throwable : MonoBehaviour
{
    public int id;
    public bool heavy;
    public List<Sprite> sprites;
    private ThrowableData data = new ThrowableData();

    void Start()
    {
        GameManager.control.throwables.Add(this);
    }

    public void Save()
    {
        //FILLS DATA WITH CURRENT VALUES AND ADDS TO LIST
        data.posX = transform.position.x;
        data.posY = transform.position.y;
        data.posZ = transform.position.z;
        data.rotX = transform.rotation.x;
        data.rotY = transform.rotation.y;
        data.rotZ = transform.rotation.z;
        data.rotW = transform.rotation.w;
        data.id = id;
        GameManager.control.lists.throwables.Add(data);
    }
}
