/*
 * While time runs at normal speed, each frame casts a ray along forward from a random point within
 * radius, ignoring layers 1 and 11, and spawns a flat rain object on any hit named RainPlane.
 */
using UnityEngine;

public class MakeRain : MonoBehaviour
{
    public GameObject rain;

    RaycastHit hit;
    public float radius = 3;


    void Start()
    {
    }

    void Update()
    {
        if (Time.timeScale == 1)
        {
            Vector3 randomVec = Random.insideUnitSphere * radius;
            if (Physics.Raycast(transform.position + randomVec, transform.forward, out hit, 100, LayerMaskHelper.EverythingBut(1, 11)))
            {
                if (hit.transform.name == "RainPlane")
                {
                    GameObject go = Instantiate(rain, hit.point, Quaternion.identity) as GameObject;
                    go.transform.eulerAngles = new Vector3(90, 0, 0);
                }
            }
        }
    }
}
