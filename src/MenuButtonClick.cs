using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;


/// <summary>
/// Menu button feedback: darkens the text on hover, restores it on exit or click, and plays a click
/// sound.
/// </summary>
public class MenuButtonClick : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{

    public GameObject textToChange;   //get text holder from menu

    //for our sounds from the menu
    public AudioSource audioSource;
    public AudioClip uiClickSound;
    public void OnPointerEnter(PointerEventData eventData)  //happens when mouse enter the button
    {
        ChangeTextColor();  //draken text
    }

    public void OnPointerClick(PointerEventData eventData)  //js to know when click happen when we hover it 
    {
        audioSource.PlayOneShot(uiClickSound);

        BackToOGTextColor();    //lighten text

        // Clearing the selection stops the button staying highlighted after the click.
        EventSystem.current.SetSelectedGameObject(null);    //so hovering effect stop
    }

    public void PlaySound()
    {
        audioSource.PlayOneShot(uiClickSound);
    }
    public void OnPointerExit(PointerEventData eventData)   //Happen when mouse exit 
    {
        BackToOGTextColor();
    }

    public void ChangeTextColor()
    {
        // Reads the TextMeshProUGUI on every call, and textToChange must have one.
        textToChange.GetComponent<TextMeshProUGUI>().color = new Color32(31, 31, 31, 255);  //makes it ddarker
    }

    public void BackToOGTextColor()
    {
        textToChange.GetComponent<TextMeshProUGUI>().color = new Color32(241, 241, 241, 255);    //makethe color lighter
    }
}
