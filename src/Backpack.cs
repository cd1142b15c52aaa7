/*
 * Activates the first count bins and hides the rest; for example, count 2 with four bins shows
 * bins 0 and 1.
 */
using UnityEngine;

public class Backpack : MonoBehaviour
{
    public GameObject[] bins;
    int count;
    public void UpdateBins(int count)
    {
        this.count = count;
        for (int i = 0; i < bins.Length; i++)
        {
            bins[i].SetActive(i < count);
        }

    }
}
