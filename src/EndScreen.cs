/*
 * End screen that unlocks and shows the cursor at start and activates the menu object 1.5 seconds
 * later through a coroutine.
 */
using UnityEngine;

public class EndScreen : MonoBehaviour
{
    public GameObject menu;

    void Start()
    {
        StartCoroutine(ShowMenu());

        SetLockState(false);
    }

    public void SetLockState(bool state)
    {
        if (state)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    System.Collections.IEnumerator ShowMenu()
    {
        // WaitForSeconds counts scaled time, so the delay stretches or pauses with Time.timeScale.
        yield return new WaitForSeconds(1.5f);
        menu.SetActive(true);
    }
}
