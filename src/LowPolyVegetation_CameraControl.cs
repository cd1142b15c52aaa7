/*
 * Moves this object every frame at constant speeds along its own local axes, scaled by frame time.
 */
using UnityEngine;

public class LowPolyVegetation_CameraControl : MonoBehaviour
{



    /// <summary>
    /// Speeds are units per second; a value of 10 covers ten units each second, and negative values
    /// move the other way.
    /// </summary>
    [Range(-100, 100)] public float cameraMoveSpeed_x = 0f;
    [Range(-100, 100)] public float cameraMoveSpeed_y = 0f;
    [Range(-100, 100)] public float cameraMoveSpeed_z = 0f;



    private void Update()
    {
        // Move camera
        // Left and right
        gameObject.transform.Translate(cameraMoveSpeed_x * Time.deltaTime, 0, 0);

        // Up and down
        gameObject.transform.Translate(0, cameraMoveSpeed_y * Time.deltaTime, 0);

        // Forward and backward
        gameObject.transform.Translate(0, 0, cameraMoveSpeed_z * Time.deltaTime);

    }




}
