/*
 * A help menu navigation entry. Hovering highlights its text in aqua with a rich-text tag, leaving
 * restores "Position.<tab>text", and clicking moves the assigned scrollbar to anchorPosition.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavigationMenuBeh : MonoBehaviour {

    private Text this_text;
    public int Position;
    public string originalText;
    public Scrollbar handlingScrollbar;
    public float anchorPosition;

	// Use this for initialization
	void Start ()
    {
        this_text = GetComponent<Text>();
	}
	
	public void NavPointerEnter()
    {
        // The color tag renders only when Rich Text is enabled on the Text component.
        this_text.text = Position + ".\t<color=aqua>" + originalText + "</color>";
    }
    public void NavPointerExit()
    {
        this_text.text = Position + ".\t" + originalText;
    }
    public void NavPointerClick()
    {
        handlingScrollbar.value = anchorPosition;
    }

    
}
