/*
 * Drifts this object along its local X and Z axes at the set speeds per second; zero speeds leave
 * it still.
 */
using UnityEngine;

public class LowPolyVegetation_CloudsControl : MonoBehaviour
{



    [Range(-10, 10)] public float cloudsMoveSpeed_x = 0f;
    [Range(-10, 10)] public float cloudsMoveSpeed_z = 0f;


    private void Update()
    {
        // Move the clouds
        // Left and right
        gameObject.transform.Translate(cloudsMoveSpeed_x * Time.deltaTime, 0, 0);
       
        // Forward and backward
        gameObject.transform.Translate(0, 0, cloudsMoveSpeed_z * Time.deltaTime);


    }


}
