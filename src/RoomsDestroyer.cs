/*
 * Removes a room once the Player-tagged object is far from it. A room whose RoomFloor and
 * RoomIndex are both -1 destroys itself half a second after Start. Any other room waits until the
 * player leaves a square around it and counts TimerD down there. It then marks its
 * GlobalMap.MapInfGlobal entry as not existing and destroys itself.
 */
using UnityEngine;

public class RoomsDestroyer : MonoBehaviour
{
    private Transform target;
    public int RoomFloor = -1;
    public int RoomIndex = -1;
    private float TimerD;
    private float Range;
    void Start()
    {
        TimerD = 0.5f;
        Range = 100;
        target = GameObject.FindGameObjectWithTag("Player").transform;
    }
    void Update()
    {
        // Only both values at -1 take this branch; a single -1 with the other set goes to the
        // range check.
        if(RoomIndex == -1 && RoomFloor == -1)
        {
            if(TimerD > 0)
            {
                TimerD -= Time.deltaTime;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            if(target != null)
            {
                // This is true outside a 200 × 200 square centred on the room, with Range at 100
                // on each side.
                if(target.position.x < (gameObject.transform.position.x - Range) || target.position.x > (gameObject.transform.position.x + Range) || target.position.y < (gameObject.transform.position.y - Range) || target.transform.position.y > (gameObject.transform.position.y + Range))
                {
                    // TimerD is not reset when the player comes back in range, so the half second
                    // adds up across separate absences.
                    if(TimerD > 0)
                    {
                        TimerD -= Time.deltaTime;
                    }
                    else
                    {
                        // The map entry is cleared before Destroy, so RoomFloor and RoomIndex must
                        // index an existing entry.
                        GlobalMap.MapInfGlobal[RoomFloor][RoomIndex].IsExist = false;
                        Destroy(gameObject);
                    }
                }
            }
        }
    }
}
