using UnityEngine;

public class NextLevel : MonoBehaviour
{
    public string level;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            //LOADS NEW LEVEL (STRING, FROM INSPECTOR)
            GameManager.control.GoToScene(level);
        }
    }
}
