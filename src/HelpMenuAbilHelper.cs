/*
 * Hover target for one ability entry in the help menu. Pointer enter and exit show and hide the
 * shared ability popup with this ability's name and description, and while the entry is hovered
 * the mouse wheel scrolls the attached scrollbar.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpMenuAbilHelper : MonoBehaviour {
    public Abilities.AbilityType Type;
    public Scrollbar bar;
    private bool mouseOver = false;

    public void AbilPointerEnter()
    {
        AbilPopupManager.Instance.Show(Abilities.GetName(Type), Abilities.GetDesc(Type), 0.5f, 0.5f);
        mouseOver = true;
    }
    public void AbilPointerExit()
    {
        AbilPopupManager.Instance.Hide();
        mouseOver = false;
    }

	// Update is called once per frame
	void Update ()
    {
        if (mouseOver && bar != null)
        {
            // The wheel delta is scaled by frame time and by 3, so the scroll rate depends on
            // frame rate; Scrollbar keeps value within 0..1.
            bar.value += Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 3 ;
        }
    }
}
