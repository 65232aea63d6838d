using UnityEngine;

public class PositionSaver : MonoBehaviour
{
    private PositionData data = new PositionData();

    void Start()
    {
        GameManager.control.objects.Add(this);
    }

    public void Save()
    {
        //INDEX IS THE CHILD OF THE OBJECTLOADER TO PUT THE POSITION BACK ON
        data.index = transform.GetSiblingIndex();
        data.posX = transform.position.x;
        data.posY = transform.position.y;
        data.posZ = transform.position.z;
        data.rotX = transform.rotation.x;
        data.rotY = transform.rotation.y;
        data.rotZ = transform.rotation.z;
        data.rotW = transform.rotation.w;
        GameManager.control.lists.positions.Add(data);
    }
}
