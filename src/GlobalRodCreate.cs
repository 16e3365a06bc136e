/*
 * Builds a level once at scene start by chaining zone prefabs. The chain starts with Zona[0],
 * continues with ZonesCount random zones from Zona[2] onward and ends with Zona[1]. Each new zone
 * copies the previous zone's pose, moves along x by that zone's world x scale and sometimes turns
 * ±90°.
 */
using UnityEngine;

public class GlobalRodCreate: MonoBehaviour
{
    public int ZonesCount;
    public GameObject[] Zona;
    private GameObject CurrentZone;
    private GameObject NextZone;
    private GameObject PreviosZone;
    private GameObject FirstZone;
    private int ZoneLeth;
    [Header("Первые две зоны обязательно начальный портал и конечный")]
    public int ChanseToRotate = 20;
    /// <summary>
    /// Records whether the last placed zone was turned, which decides whether the next zone may
    /// turn.
    /// </summary>
    private bool prevoisrotated = false;

    void Start()
    {
        CurrentZone = Zona[0];
        FirstZone = Instantiate(CurrentZone);
        ZoneLeth = Zona.Length;

        for (int i = 0; i < ZonesCount; ++i)
        {
            bool rotate = false;

            if (Random.RandomRange(0, 100) < ChanseToRotate)
            {
                rotate = true;
            }
            Transform trans = CurrentZone.transform;

            // Integer Range excludes its upper bound, so only indices 2 to Length-1 are picked,
            // which keeps both portals out of the middle.
            NextZone = Instantiate(Zona[Random.Range(2, Zona.Length)]);
            NextZone.transform.position = trans.position;
            NextZone.transform.rotation = trans.rotation;
            

            NextZone.transform.position = new Vector3(NextZone.transform.position.x + trans.lossyScale.x, NextZone.transform.position.y, NextZone.transform.position.z);
            // A turn is forced after every unturned zone and allowed after a turned one only when
            // the roll passes. With ChanseToRotate 20, a turned zone is followed by a straight one
            // 80% of the time.
            if (rotate || !prevoisrotated)
            {
                if (Random.Range(0, 2) == 1)
                {
                    NextZone.transform.Rotate(0, 90, 0);
                    // Lowering y by 0.01 and shifting x and z puts the turned zone at an offset
                    // from the unturned position.
                    NextZone.transform.position = new Vector3(NextZone.transform.position.x - 5, NextZone.transform.position.y - 0.01f, NextZone.transform.position.z + 3);
                }
                else
                {
                    NextZone.transform.Rotate(0, -90, 0);
                    NextZone.transform.position = new Vector3(NextZone.transform.position.x  - 5, NextZone.transform.position.y - 0.01f , NextZone.transform.position.z - 3);
                }
                rotate = false;
                prevoisrotated = true;
            }
            else
            {
                prevoisrotated = false;
            }

            CurrentZone = NextZone;
            // Runs only on the last pass and appends the end portal Zona[1] without any turn.
            if(i == ZonesCount - 1)
            {
                trans = CurrentZone.transform;
                NextZone = Instantiate(Zona[1]);
                NextZone.transform.position = trans.position;
 
                NextZone.transform.position = new Vector3(NextZone.transform.position.x + trans.lossyScale.x, NextZone.transform.position.y, NextZone.transform.position.z);
                CurrentZone = NextZone;
            }
        }
        
    }

    void Update()
    {
        
    }
    public void ZoneManager()
    {

        for (int i = 0; i < ZonesCount; ++i)
        {
            if(NextZone != null)
            {
                CurrentZone = NextZone;
            }

            int rand = Random.Range(2, ZoneLeth); 
            NextZone = Instantiate(Zona[rand]);
            // Uses the prefab's own x plus the current zone's x scale, and sets y and z to zero.
            NextZone.transform.position = new Vector3(NextZone.transform.position.x + CurrentZone.transform.lossyScale.x, 0, 0);
            PreviosZone = CurrentZone;
        }
    }
}
