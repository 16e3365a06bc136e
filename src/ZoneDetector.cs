using UnityEngine;

public class ZoneDetector : MonoBehaviour {

    public GameObject ZoneManagerObject;
    public bool created = true;

    void OnCollisionExit(Collision collision) 
    {
        Debug.Log("Задетектил вход в Collisison");
        // Reacts when contact ends with an object whose parent is tagged Player. A root object
        // has no parent and is passed over.
        if (collision.gameObject.transform.parent != null && collision.gameObject.transform.parent.tag == "Player")
        {
            Debug.Log("Задетектил вход в условие Collisison");
            print("1.1 Задетектил вход");
            created = false;
            print("1.2 инициализировал менеджер зоны");
        }
    }

}
