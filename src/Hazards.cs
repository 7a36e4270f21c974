/*
 * Periodically fires a projectile from a spawner that may remove its body at level start. One
 * second after Start, DelayedStart finds the PlayerClass on "_Game". It destroys the body in the
 * start room or on a failed floor-scaled roll, and otherwise adds the floor number to the damage.
 * Update then spawns and sets up an ArrowBeam every timerDuration seconds of normal-speed play.
 */
using UnityEngine;

public class Hazards : MonoBehaviour
{
    [HideInInspector]
    public float timerDuration = 1f;
    float m_timer;
    float updateFreq = 1f;
    public GameObject arrows; // Reference to the object to be spawned.
    public Transform offset;

    public float myDamage = 1f;
    public float spawnChance = .25f;
    public bool checkParent;
    public PlayerClass player;//Taking the info from the player

    public GameObject body;

    void Start()
    {
        Invoke("DelayedStart", 1f);
    }

    void DelayedStart()
    {
        player = GameObject.Find("_Game").GetComponent<PlayerClass>();//Taking the info from the player


        if (checkParent && transform.root.name == player.startRoom.name)
        {
            Destroy(body);
            return;
        }

        myDamage += player.currentFloor;

        // The body survives when the roll is at or below floor*0.1 + spawnChance; on floor 2 with
        // spawnChance 0.25 that is a 45% chance.
        if (Random.value > player.currentFloor * .1f + spawnChance)
            Destroy(body);
    }

    void Update()
    {
        // Skips paused or slowed time and the first 1.5 seconds after load; m_timer starts at 0,
        // so the first shot comes on the first frame after that.
        if (Time.timeScale != 1 || Time.timeSinceLevelLoad < 1.5f)
            return;

        if (m_timer <= 0)
        {
            GameObject go = Instantiate(arrows, offset.position, Quaternion.LookRotation(transform.forward, Vector3.up)) as GameObject; // Spawn the projectile at the offset, facing forward.
            go.layer = 11;
            if (go.GetComponentInChildren<Rigidbody>().useGravity)
            {
                go.GetComponentInChildren<Rigidbody>().useGravity = false;
                go.transform.localScale *= .5f;
            }

            audio.Play();
            go.GetComponentInChildren<ArrowBeam>().Damage = myDamage;
            go.GetComponentInChildren<ArrowBeam>().hitPlayer = true;
            go.GetComponentInChildren<ArrowBeam>().speed *= .4f;
            go.GetComponentInChildren<ArrowBeam>().backDist = 0;
            go.GetComponentInChildren<ArrowBeam>().dist = .25f;
            go.GetComponentInChildren<TrailRenderer>().enabled = true;

            m_timer = timerDuration;
        }

        m_timer -= Time.deltaTime;

    }
}
