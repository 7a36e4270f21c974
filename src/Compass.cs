/*
 * Turns this object every frame to face the current position of the thing transform.
 */
using UnityEngine;

public class Compass : MonoBehaviour {

    public Transform thing;
    public Transform thing2;

    void Start()
    {

    }

    void Update()
    {
        Vector3 direction = thing.transform.position - transform.position;
        direction.y = direction.z = 0;
        transform.LookAt(thing.transform.position);
    }
}
