/*
 * Each frame moves this object to the target's world height while keeping its own X and Z.
 */
using UnityEngine;

public class CopyYPosition : MonoBehaviour
{

    public Transform target;


    void Update()
    {
        var pos = transform.position;
        pos.y = target.position.y;
        transform.position = pos;
    }
}
