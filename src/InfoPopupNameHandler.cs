/*
 * While the pointer is over the name, shows the current popup template's type, class name and
 * description in the shared hover popup.
 */
using UnityEngine;

public class InfoPopupNameHandler : MonoBehaviour {
    public void MouseEnter () {
        AbilPopupManager.Instance.Show(States.infoPopupController.CurrentTemplate.type, "<color=lightblue>Class: " + States.infoPopupController.CurrentTemplate.classname + "</color>"
                                       + "\n\n" + States.infoPopupController.CurrentTemplate.description, 0.5f, 0);
    }
    public void MouseLeave () {
        AbilPopupManager.Instance.Hide();
    }
}
