/*
 * Drives pickups and traps using values from the PlayerClass on "_Game". Start rolls the gold
 * amount or potion tier from class luck, sets sprite and sound, scales traps and starts the
 * fade-out. One second later DelayedStart removes copies in the start room, copies near a
 * ProtoCube, or GoChange outside the end room. For traps, Update polls a forward sweep, damages
 * everything within trapRadius on a hit, then removes the trap and its parent.
 */
using UnityEngine;
using System.Collections;

public class Items : MonoBehaviour
{
    float timerDuration = 0.01f;
    float m_timer;
    float updateFreq = 1f;
    public int power;
    public string myName;
    public Sprite[] sprites;
    SpriteRenderer sr;
    public AudioClip[] snd;
    /// <summary>
    /// Seconds before KillMe fades the item out; zero or less keeps it forever, which the potion
    /// upgrades rely on.
    /// </summary>
    public float deathTime = 30;
    public bool isTrap;
    public bool isPotion;
    public bool randomPotion;

    public float trapRadius = 5;

    public string target = "Enemy";

    /// <summary>
    /// Luck rounded to an int; stays 0 when running in the editor.
    /// </summary>
    int rg;

    public bool checkParent;

    public int targetLayer = 25;
    PlayerClass player;

    void Start()
    {
        player = GameObject.Find("_Game").GetComponent<PlayerClass>();

        if (!Application.isEditor)
            rg = Mathf.RoundToInt(player.things[player.myClass].luck);

        // Int Random.Range excludes the max, so gold is 5+rg to 49+rg; with luck 3 that is 8 to
        // 52.
        if (myName == "Gold")
            power = Random.Range(5 + rg, 50 + rg);

        // Tiers are tried in order, each only if the previous failed: with luck 10 the chances are
        // 0.1, 0.025 and 0.0125. Any upgrade also disables the fade.
        if (randomPotion)
        {
            if (Random.value < .25f)
                myName = "ManaPotion";
            if (Random.value < player.things[player.myClass].luck * .01f)
            {
                power = 5;
                deathTime = 0;
            }
            else if (Random.value < player.things[player.myClass].luck * .0025f)
            {
                power = 10;
                deathTime = 0;
            }
            else if (Random.value < player.things[player.myClass].luck * .00125f)
            {
                power = 20;
                deathTime = 0;
            }
        }

        name = myName;
        sr = GetComponent<SpriteRenderer>();


        Vector3 pos = transform.position;
        pos.y = 0.37326f;

        // Non-trap items with a rigidbody get a small upward push when they spawn.
        if (!isTrap && rigidbody)
            transform.rigidbody.AddForce(Vector3.up * 50);

        if (isPotion)
        {
            // Power selects the tier's sprite and copies its sound into snd[0]; other power values
            // keep the prefab's sprite and sound.
            if (power == 5)
            {
                snd[0] = snd[1];
                sr.sprite = sprites[0];
            }
            else if (power == 10)
            {
                snd[0] = snd[2];
                sr.sprite = sprites[1];
            }
            else if (power == 20)
            {
                snd[0] = snd[3];
                sr.sprite = sprites[2];
            }

            if (myName == "ManaPotion")
                sr.color = MyColors.Blue;
            else if (myName == "HealthPotion")
                sr.color = MyColors.Red;
        }
        if (isTrap)
        {
            // The sweep then runs on essentially every frame; a radius of exactly 5 keeps the
            // default particle size and scale.
            timerDuration = .001f;
            if (trapRadius > 5)
            {
                transform.parent.particleSystem.startSize = .25f;
                transform.localScale *= 2;
            }
            if (trapRadius < 5)
            {
                transform.parent.particleSystem.startSize = .05f;
                transform.localScale *= .5f;
            }
        }
        if (isTrap && target == "Player")
            power += player.currentFloor;
        StartCoroutine("KillMe");

        Invoke("DelayedStart", 1f);
    }

    void DelayedStart()
    {
        // Only player-targeting objects are checked against the ground below (ignoring layer 25)
        // and against ProtoCube colliders within one unit.
        if (target == "Player")
        {
            RaycastHit hit;
            Ray ray = new Ray(transform.position, Vector3.down);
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
                if (hitting.name == "ProtoCube")
                {
                    Destroy(gameObject);
                }
            }
        }

        // Unlike the ground check, this compares the direct parent's name, not the root's.
        if (checkParent && transform.parent.name == player.startRoom.name)
        {
            Destroy(gameObject);
            return;
        }

        // The GoChange item is only kept inside the end room.
        if (myName == "GoChange" && transform.parent.name != player.endRoom.name)
        {
            Destroy(gameObject);
            return;
        }
    }

    void Update()
    {
        if (m_timer <= 0)
        {
            // The trap triggers when its rigidbody sweep meets a collider tagged with target
            // within 2 units ahead.
            RaycastHit hit;
            //SweepTest is used in speedy trap objects
            if (isTrap && rigidbody.SweepTest(transform.forward, out hit, 2) && hit.transform.CompareTag(target))
            {

                Collider[] colliders = Physics.OverlapSphere(transform.position, trapRadius, LayerMaskHelper.OnlyIncluding(25, 30));
                transform.parent.particleSystem.Play();
                transform.parent.audio.Play();

                foreach (Collider hit2Enemy in colliders)
                {
                    // Enemy-targeting traps deal twice the class's strength instead of power.
                    // Colliders not on layer 25 (layer 30) damage the player.
                    if (targetLayer == 25 && hit2Enemy.gameObject.layer == 25)
                        hit2Enemy.GetComponent<Enemy>().TakeHit(player.things[player.myClass].strength * 2, false, true, false);
                    else if (hit2Enemy.gameObject.layer == 25)
                        hit2Enemy.GetComponent<Enemy>().TakeHit(power, false, true, false);
                    else
                        player.hit(power, true);
                }

                // The parent lingers two seconds so its particles and sound can play, while the
                // trap itself is removed at once.
                Object.Destroy(transform.parent.gameObject, 2f);
                Destroy(gameObject);
            }
            m_timer = timerDuration;
        }
        m_timer -= Time.deltaTime;

    }

    IEnumerator KillMe()
    {
        if (deathTime > 0)
        {
            // After the wait, alpha drops by one per second, so the fade takes about a second
            // before the destroy.
            yield return new WaitForSeconds(deathTime);
            Color newColor = sr.color;
            while (sr.color.a > 0)
            {
                newColor.a -= 1f * Time.deltaTime;
                sr.color = newColor;
                yield return null;
            }
            Destroy(gameObject);
        }
    }
}
