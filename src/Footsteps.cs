/*
 * Animation event receivers that play one random clip from the shared array on each left or right
 * footfall.
 */
using UnityEngine;

public class Footsteps : MonoBehaviour
{
    public AudioSource source;
    public AudioClip[] clips;

    public void FootFallL()
    {
        source.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Length)]);
    }
    public void FootFallR()
    {
        source.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Length)]);
    }
   
}
