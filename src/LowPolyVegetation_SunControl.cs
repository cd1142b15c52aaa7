/*
 * Spins this object every frame around its X and Y axes at the given degrees per second.
 */
using UnityEngine;

public class LowPolyVegetation_SunControl : MonoBehaviour
{



    [Range(-10, 10)] public float sunRotationSpeed_x = 0f;
    [Range(-10, 10)] public float sunRotationSpeed_y = 0f;


    private void Update()
    {
        gameObject.transform.Rotate(sunRotationSpeed_x * Time.deltaTime, sunRotationSpeed_y * Time.deltaTime, 0);
      
    }



}
