/*
 * Adds a child object named Disabler on Awake, carrying a Disabler component whose maxDist is
 * copied from maxDistance.
 */
using UnityEngine;

[AddComponentMenu("Add Disabler")]
public class MakeDisabler : MonoBehaviour
{

    GameObject _Disabler;
    public float maxDistance = 50f;

    void Awake()
    {
        AddDisabler();
    }

    void AddDisabler()
    {
        _Disabler = new GameObject("Disabler");
        _Disabler.transform.parent = transform;
        _Disabler.AddComponent<Disabler>();
        _Disabler.GetComponent<Disabler>().maxDist = maxDistance;
    }
}
