using UnityEngine;

/// <summary>
/// The player's scent: a value that builds up with movement and sets the radius monsters smell
/// within, and a trail of orbs dropped behind. Lavender clears it and shields the player a while.
/// </summary>
public class ScentCircle : MonoBehaviour
{
    [SerializeField] private float fillTime = 30f;
    [SerializeField] private float minRadius = 2f;
    [SerializeField] private float maxRadius = 10f;
    [SerializeField] private float lavenderTime = 10f;
    [SerializeField] private float orbInterval = 1f;
    [SerializeField] private float orbRadius = 0.5f;

    public float crouchedModifier = 0.5f;
    [HideInInspector] public float multiplier = 1;
    [HideInInspector] public float sizeMultiplier = 1;
    [HideInInspector] public bool isLavendered;

    private float value;
    private float lavenderTimer;
    private float orbTimer;
    private ScentOrb lastOrb;

    public float TargetRadius => Mathf.Lerp(minRadius, maxRadius, value) * sizeMultiplier;

    public void ResetValue()
    {
        value = 0;
        isLavendered = true;
        lavenderTimer = lavenderTime;
    }

    private void Update()
    {
        value = Mathf.Clamp01(value + (multiplier * Time.deltaTime / fillTime));

        lavenderTimer = Mathf.Max(lavenderTimer - Time.deltaTime, 0);
        isLavendered = lavenderTimer > 0;

        orbTimer += Time.deltaTime;
        if (orbTimer >= orbInterval)
        {
            orbTimer = 0;
            DropOrb();
        }
    }

    private void DropOrb()
    {
        // Made here rather than from a prefab, which would be found and destroyed with the orbs.
        var orbObject = new GameObject("ScentOrb");
        orbObject.transform.position = transform.position;
        var trigger = orbObject.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = orbRadius;
        var orb = orbObject.AddComponent<ScentOrb>();

        if (lastOrb != null)
        {
            lastOrb.next = orb;
        }
        lastOrb = orb;
    }
}
