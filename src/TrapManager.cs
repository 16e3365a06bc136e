/*
 * When an object tagged "Player" hits this object, the trap acts according to the Trap setting: a
 * broken floor or wall disables its own GameObject, and an attacking wood reports a loss through
 * the scene's WinLoseManager.
 */
using UnityEngine;

public class TrapManager : MonoBehaviour {

    public enum TrapType {
        Broken_Floor,
        Broken_Wall,
        Attacking_Wood
    };
    public TrapType Trap;

    void OnCollisionEnter(Collision other)
    {
        Debug.Log("Coll Eneter");
        // Collisions with any other object only log and do nothing.
        if (other.gameObject.tag == "Player") {

            switch (Trap) {
                case TrapType.Broken_Floor:
                    Debug.Log("Broken_Floor");
                    BrokeFloor();
                    break;
                case TrapType.Broken_Wall:
                    BrokeWall();
                    Debug.Log("Broken_Wal");

                    break;
                case TrapType.Attacking_Wood:
                    WoodAttack();
                    Debug.Log("Attacking_Wood");
                    break;
                default:
                    Debug.Log("Switch Error");
                    break;
            }

        }
    }

    void BrokeFloor()
    {
        // A deactivated GameObject's collider no longer takes part in physics, so the player stops
        // touching it.
        gameObject.SetActive(false);
    }

    void BrokeWall()
    {
        gameObject.SetActive(false);
    }

    void WoodAttack()
    {
        // This needs a scene object named "wlManger" with a WinLoseManager on it, because Find
        // returns null otherwise.
        GameObject.Find("wlManger").GetComponent<WinLoseManager>().LoseEvent();
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
