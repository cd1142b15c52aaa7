/*
 * Sets the _GlowColor shader property on this MeshRenderer through a property block. It uses the
 * collection color while trash waits for pickup and the default color once collected.
 */
using UnityEngine;

public class LightPanel : MonoBehaviour
{
    MaterialPropertyBlock props;
    MeshRenderer meshRenderer;
    void Awake()
    {
        // Built in Awake, so the setters fail if they are called before this object has awoken.
        props = new MaterialPropertyBlock();
        meshRenderer = GetComponent<MeshRenderer>();
    }
    public void SetWaitingForPickup()
    {
        props.SetColor("_GlowColor", ColorManager.Instance.CollectionColor);
        meshRenderer.SetPropertyBlock(props);
    }

    public void SetCollected()
    {
        props.SetColor("_GlowColor", ColorManager.Instance.DefaultColor);
        meshRenderer.SetPropertyBlock(props);
    }
}
