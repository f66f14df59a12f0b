/*
 * Backs one ship entry in the expedition battle setup. It holds a plane template and a multiplier,
 * and the multiplier's setter rewrites the count label. Hovering swaps the ability popup for the
 * enemy info popup of that template, and leaving hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpeditionBattleSetupUnit : MonoBehaviour
{
    private Templates.PlaneTemplate shipTemplate; 
    public Text MultText;
    public Image ShipImage;
    private int multiplier;

    public Templates.PlaneTemplate ShipTemplate
    {
        get { return shipTemplate; }
        set { shipTemplate = value; }
    }
    public int Multiplier
    {
        get { return multiplier; }
        set {
            multiplier = value;
            // A multiplier of 1 leaves the label blank; any other value shows as, for example,
            // "x3" for 3, including 0 or negatives.
            if (multiplier == 1) { MultText.text = string.Empty; }
            else { MultText.text = "x"+multiplier; }
        }
    }

    public void MouseEnter()
    {
        AbilPopupManager.Instance.Hide();
        ExpeditionEnemyInfoPopupController.Instance.Show(shipTemplate, 0.5f, 0.5f, string.Empty);
    }

    public void MouseLeave()
    {
        ExpeditionEnemyInfoPopupController.Instance.Hide();
    }
}
