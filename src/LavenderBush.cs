/*
 * Cooldown bush: Used starts a resetTime countdown, and particles emit only while ready. It starts
 * ready, because currentTime begins at zero.
 */
using UnityEngine;

public class LavenderBush : MonoBehaviour
{
   public float resetTime = 60f;

   public ParticleSystem particleSystem;

    float currentTime;

    void Update()
    {
        currentTime -= Time.deltaTime;
        if(currentTime <= 0)
        {
            currentTime = 0f;
        }

        var emission = particleSystem.emission;
        emission.enabled = IsReady;
    }

    public void Used()
    {
        currentTime = resetTime;
    }

    public bool IsReady => currentTime <= 0;
}
