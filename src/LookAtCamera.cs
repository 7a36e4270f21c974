using UnityEngine;

[AddComponentMenu("Add LookAtCamera")]
public class LookAtCamera : MonoBehaviour
{
    // Set to the main camera on Awake; if there is no
    // main camera, the object is destroyed.
    public GameObject cameraToLookAt;

    // If billboarding text, enable the Y component to
    // avoid making the text appear slanted rather than flat
    public bool yOnly = true;

    void Awake()
    {
        // Without a main camera the object is destroyed, so Update never runs without a target.
        if (Camera.main)
        {
            cameraToLookAt = Camera.main.gameObject;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Update()
    {
        Vector3 v = cameraToLookAt.transform.position - transform.position;
        // Only the vertical gap is kept, so camera position minus v lies at this object's height.
        // With the camera 3 units above, the object turns only about Y.
        v.x = v.z = 0.0f;

        // if y-only is enabled, point the script component's y-axis at the target cameraToLookAt.transform.position;
        // otherwise, do an absolute transform on the full vector between
        // the component and the camera position

        if (yOnly)
        {
            transform.LookAt(cameraToLookAt.transform.position - v);
        }

        else
        {
            transform.LookAt(cameraToLookAt.transform.position);
        }
    }
}
