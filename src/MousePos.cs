using UnityEngine;

public class MousePos : MonoBehaviour
{
    public float multiplier;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        //mouse pos
        transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x * multiplier, Input.mousePosition.y * multiplier, 1));
    }
}
