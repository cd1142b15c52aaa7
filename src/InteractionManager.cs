/*
 * Keeps one floating UI label per registered Interactable and places the selected one on screen.
 * AddInteractable spawns a label from the prefab under the canvas with the interactable's text,
 * and RemoveInteractable detaches and destroys it. Each call to PositionInteractables hides every
 * label except the current interactable's. It shows that label only if IsInteractable allows,
 * colors it by IsValid, and moves it to the interactable's screen position.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using Canvas = UnityEngine.Canvas;
using RectTransform = UnityEngine.RectTransform;

public class InteractionManager : RuntimeSingleton<InteractionManager>
{
    [SerializeField] private Camera mainCamera;
    [SerializeField] private GameObject interactionTextPrefab;
    [SerializeField] private Canvas canvas;
    private RectTransform canvasRect;

    /// <summary>
    /// Pairs each interactable with its label. Adding the same interactable twice gives it two
    /// labels, and removal takes out only the first match.
    /// </summary>
    private List<(Interactable, InteractionText)> interactables = new List<(Interactable, InteractionText)>();


    private void Awake()
    {
        canvasRect = canvas.GetComponent<RectTransform>();
    }

    public void AddInteractable(Interactable interactable)
    {
        var textObj = GameObject.Instantiate(interactionTextPrefab);
        var interactionText = textObj.GetComponent<InteractionText>();
        interactionText.Text = interactable.InteractText();
        // Passing false keeps the prefab's local layout relative to the canvas instead of its
        // world placement.
        interactionText.transform.SetParent(canvas.transform, false);

        interactables.Add((interactable, interactionText));
    }

    public void RemoveInteractable(Interactable interactable)
    {
        for (int i = 0; i < interactables.Count; i++)
        {
            var interactionData = interactables[i];
            if (interactionData.Item1 == interactable)
            {
                interactionData.Item2.transform.SetParent(null);
                // Returns right after removal, so the loop never continues over the list it just
                // changed.
                interactables.Remove(interactionData);
                GameObject.Destroy(interactionData.Item2.gameObject);
                return;
            }
        }
    }

    public void PositionInteractables(Player player, Interactable currentInteractable)
    {
        foreach (var interactable in interactables)
        {
            if (currentInteractable != interactable.Item1)
            {
                interactable.Item2.gameObject.SetActive(false);
                continue;
            }


            if (interactable.Item1.IsInteractable(player))
            {
                interactable.Item2.gameObject.SetActive(true);
            }
            else
            {
                interactable.Item2.gameObject.SetActive(false);
            }

            interactable.Item2.LabelColor = interactable.Item1.IsValid(player) ? ColorManager.Instance.ValidItem : ColorManager.Instance.InvalidItem;      
            WorldToCanvasPosition(canvasRect, interactable.Item2.TextRect, mainCamera, interactable.Item1.Position);
        }
    }

    public static void WorldToCanvasPosition(RectTransform canvasRect, RectTransform uiElement, Camera worldCamera, Vector3 worldPos)
    {
        // Despite the variable name, this holds a screen point in pixels.
        var viewportPosition = RectTransformUtility.WorldToScreenPoint(worldCamera, worldPos);

        Vector2 uiOffset;
        // The null camera argument suits a Screen Space Overlay canvas. The resulting point is
        // local to the canvas rect's pivot.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, viewportPosition, null, out uiOffset);
        uiElement.localPosition = uiOffset;
    }
}
