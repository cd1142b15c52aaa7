/*
 * Trash item the player can carry. Interacting while the player holds fewer than three pieces
 * hands it over and marks the linked panel collected. Pickup freezes its physics and shrinks it to
 * pickupScale. Drop restores physics and the original scale and sets a 0.2 second interactTime,
 * which Update counts down to zero.
 */
using UnityEngine;

public class TrashPickup : Interactable, IPickup
{
    [SerializeField] private Rigidbody rigidbody;
    [SerializeField] private float pickupScale = 0.5f;
    [SerializeField] private LightPanel collectedPanel;

    float startScale;

    public override bool IsValid(Player p)
    {
        return p.trashCount < 3;
    }

    void Awake()
    {
        // Only the X scale is stored, so Drop restores a uniform scale.
        startScale = transform.localScale.x;
    }

    void Start()
    {
        if(collectedPanel != null)
        {
            collectedPanel.SetWaitingForPickup();
        }
    }
    public override void Interact(GameObject sender)
    {
        if(sender.TryGetComponent<Player>(out Player player))
        {
            // Uses the same limit as IsValid, so a player already holding 3 pieces gets nothing.
            if(player.trashCount < 3)
            {
                player.PickupTrash(gameObject);
                if(collectedPanel != null)
                    collectedPanel.SetCollected();
            }
        }

    }

    void Update()
    {
        interactTime = Mathf.Max(interactTime - Time.deltaTime, 0);        
    }

    public void Pickup()
    {   
        rigidbody.isKinematic = true;
        rigidbody.detectCollisions = false;
        transform.localScale = Vector3.one * pickupScale;
    }

    public void Drop()
    {
        interactTime = 0.2f;
        rigidbody.isKinematic = false;
        rigidbody.detectCollisions = true;
        transform.localScale = Vector3.one * startScale;
    }

    public void OnDrawGizmos()
    {
        if(collectedPanel != null)
        {
            Gizmos.color = Color.green;
            // Editor-only line linking the item to a point above its panel.
            Gizmos.DrawLine(transform.position + Vector3.up, collectedPanel.transform.position + (0.5f * Vector3.right) + (2.5f * Vector3.up));
        }
    }

  
}
