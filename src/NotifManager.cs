using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows short notes and big messages on their own labels, each hidden again after a while.
/// </summary>
public class NotifManager : RuntimeSingleton<NotifManager>
{
    [SerializeField] private TextMeshProUGUI notifLabel;
    [SerializeField] private TextMeshProUGUI messageLabel;
    [SerializeField] private float notifTime = 2f;
    [SerializeField] private float messageTime = 4f;

    private Coroutine notifRoutine;
    private Coroutine messageRoutine;

    public void ShowNotif(string text)
    {
        notifRoutine = Show(notifLabel, text, notifTime, notifRoutine);
    }

    public void ShowMessage(string text)
    {
        messageRoutine = Show(messageLabel, text, messageTime, messageRoutine);
    }

    private Coroutine Show(TextMeshProUGUI label, string text, float time, Coroutine running)
    {
        // A newer text restarts the time it stays up.
        if (running != null)
        {
            StopCoroutine(running);
        }

        label.text = text;
        label.gameObject.SetActive(true);
        return StartCoroutine(Hide(label, time));
    }

    private IEnumerator Hide(TextMeshProUGUI label, float time)
    {
        yield return new WaitForSeconds(time);
        label.gameObject.SetActive(false);
    }
}
