/*
 * Tallies burned trash. The first time the total reaches requiredTrash, it shows a return-home
 * message and raises OnLevelComplete, and the ended flag stops later burns from raising it again.
 * The animator's Open flag is set while a Player-tagged collider is inside the trigger and cleared
 * when it leaves.
 */
using UnityEngine;
using UnityEngine.Events;

public class Incinerator : MonoBehaviour
{
   [SerializeField]Animator animator;

    public UnityEvent OnLevelComplete;
    public int requiredTrash = 6;
    public int trashBurned = 0;
    bool ended = false;
    public void BurnTrash(int amount)
    {
        trashBurned += amount;

        if (!ended && trashBurned >= requiredTrash)
        {
            NotifManager.Instance.ShowMessage("Return Home");
            Debug.Log("Game end");
            ended = true;
            OnLevelComplete?.Invoke();
        }
    }

    private void Update()
    {
        // Pressing L burns 100 at once, which meets the default requirement of 6.
        if(UnityEngine.InputSystem.Keyboard.current != null && UnityEngine.InputSystem.Keyboard.current.lKey.wasPressedThisFrame)
        {
            BurnTrash(100);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            animator.SetBool("Open", true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            animator.SetBool("Open", false);
        }
    }
}
