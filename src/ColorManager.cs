/*
 * Scene singleton holding the inspector-set colors for default and collection glows and for valid
 * and invalid interaction labels, exposed read-only.
 */
using UnityEngine;

public class ColorManager : RuntimeSingleton<ColorManager>
{
    [SerializeField] private Color defaultColor;
    [SerializeField] private Color collectionColor;
    [SerializeField] private Color validItem;
    [SerializeField] private Color invalidItem;

    public Color DefaultColor => defaultColor;
    public Color CollectionColor => collectionColor;
    public Color ValidItem => validItem;
    public Color InvalidItem => invalidItem;
}
