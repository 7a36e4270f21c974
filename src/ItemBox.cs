using UnityEngine;

public class ItemBox : MonoBehaviour
{
    public Sprite open;

    public Transform offset;//Link to the explosion position object

    public PlayerClass player;//Taking the info from the player

    bool commonChest;//On/Off switch if the chest only opens items already choosen
    public bool checkParent;//Activate or not the OnTriggerEnter check on parent objects (else chests spawns in the start room)
    public bool trapChest;//Activate or not a Trap which detects player input
    public GameObject bomb;//Trap object it spits out if "Trap Chest" is ON

    public int chest = 1;//How many chests the object will spawn ("item choices" in the checker)
    public float damage = 5;//how much damage the bomb will do

    void Start()
    {
        Invoke("DelayedStart", 1f);
    }

    /// <summary>
    /// Runs one second after Start. The player is not assigned before this, so OpenCrate must not
    /// be called earlier.
    /// </summary>
    void DelayedStart()
    {
        player = GameObject.Find("_Game").GetComponent<PlayerClass>();//Taking the info from the player

        //start Room kill
        if (transform.root.name == player.startRoom.name && checkParent)
        {
            // Deactivates but does not return, so the checks below still run.
            gameObject.SetActive(false);
        }

        RaycastHit hit;
        Ray ray = new Ray(transform.position, Vector3.down);
        // Layer 25 is ignored, so the ray finds the floor under the chest. A chest above the start
        // room is removed.
        if (Physics.Raycast(ray, out hit, 1000, LayerMaskHelper.EverythingBut(25)))
        {
            if (hit.transform.root.name == player.startRoom.name)
            {
                Destroy(gameObject);
                return;
            }
        }


        Collider[] colliders = Physics.OverlapSphere(transform.position, 1, LayerMaskHelper.EverythingBut(25));
        foreach (Collider hitting in colliders)
        {
            // Any overlapping object named ProtoCube removes the chest. Destroy takes effect at
            // frame end, so the damage line below still runs.
            if (hitting.name == "ProtoCube")
            {
                Destroy(gameObject);
            }
        }
        damage += player.currentFloor;
    }

    public void OpenCrate()
    {
        GetComponent<SpriteRenderer>().sprite = open;
        if (!player.god)
            transform.tag = "Untagged"; //changed from open so that things aren't boring
        if (audio)
            audio.Play();

        // Trap chance falls with luck: luck 10 gives 0.65 - 0.10 = 55%, and luck 65 or more never
        // spits a bomb.
        if (trapChest && Random.value < .65f - player.things[player.myClass].luck * .01f)//If "Trap Chest" is true, chance to spit out the trap
        {
            {
                //Instantiate explosion prefab
                GameObject incendiary = (GameObject)Instantiate(bomb, offset.position, Quaternion.identity);
                // The bomb stays in place, does not explode on impact, and hits both sides.
                incendiary.GetComponentInChildren<Bomb>().speed = 0;
                incendiary.GetComponentInChildren<Bomb>().explodeImpact = false;
                incendiary.GetComponentInChildren<Bomb>().hitboth = true;
                incendiary.GetComponentInChildren<Bomb>().damage = damage;

                if (!player.god)
                    enabled = false;

                return;
            }
        }
        // A trap chest whose trap did not fire only drops common items.
        if (trapChest)
            commonChest = true;

        // Max is exclusive: with 4 entries this picks 0 to 3.
        int random = Random.Range(0, player.itemChoices.Length);//shooting for number of common items in array

        Vector3 leftRight = Vector3.zero;//Create new vector to move the two chest around if the bonus item is on

        // With a bonus item the two drops sit half of transform.right to each side of the offset.
        if (player.bonusItem)
            leftRight = transform.right / 2;

        if (!commonChest)
        {
            // itemIndex marks special items already dropped, so a repeat pick falls back to a
            // common item.
            if (!player.itemIndex[random])
            {
                Instantiate(player.itemChoices[random].gameObject, offset.position + leftRight, Quaternion.identity);
                player.itemIndex[random] = true;
            }
            else
            {
                random = Random.Range(0, player.commonItems.Length);
                Instantiate(player.commonItems[random], offset.position + leftRight, Quaternion.identity);
            }
        }
        else
        {
            random = Random.Range(0, player.commonItems.Length);
            Instantiate(player.commonItems[random], offset.position + leftRight, Quaternion.identity);
        }

        if (player.bonusItem)
        {
            random = Random.Range(0, player.commonItems.Length);//spawns only common items
            Instantiate(player.commonItems[random], offset.position - leftRight, Quaternion.identity);
        }

        if (!player.god)
            enabled = false;
    }
}
