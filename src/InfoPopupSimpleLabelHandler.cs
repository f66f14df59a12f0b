/*
 * Shows the Label set in the inspector as a hover popup with an empty body.
 */
using System;

using UnityEngine;


public class InfoPopupSimpleLabelHandler : MonoBehaviour {
    public String Label;
    public void MouseEnter () {
        AbilPopupManager.Instance.Show(Label, String.Empty, 0.5f, 0);
    }
    public void MouseLeave () {
        AbilPopupManager.Instance.Hide();
    }
}
