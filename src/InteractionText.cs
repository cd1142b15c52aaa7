/*
 * Label for one interaction prompt. It exposes its TextMeshPro text and color, and its
 * RectTransform, cached in Awake so InteractionManager can position it.
 */
using TMPro;
using UnityEngine;

public class InteractionText : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI label;

    public RectTransform TextRect => textRect;
    private RectTransform textRect;

    private void Awake()
    {
        textRect = GetComponent<RectTransform>();
    }

    public Color LabelColor
    {
        get { return label.color; }
        set { label.color = value; }
    }				
    public string Text
    {
        get { return label.text; }
        set { label.text = value; }
    }				
}
