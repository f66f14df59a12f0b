/*
 * Gives a UI image a perk's icon and a hover popup showing its name and description. Assigning
 * PerkID looks up all three from ExpeditionStorage.Perks. The icon is also cached, so Start can
 * apply it when PerkID was set before the Image was fetched.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpeditionPerkInfo : MonoBehaviour
{
    private ExpeditionStorage.PerksIDs perkID;

    private Sprite sp;

    private Image img;

    private string perkName = string.Empty;

    private string perkDesc = string.Empty;

    public ExpeditionStorage.PerksIDs PerkID
    {
        get
        {
            return perkID;
        }
        set
        {
            perkID = value;
            // img stays null until Start runs, so the sprite is also stored in sp for Start to
            // apply.
            if (img != null)
            {
                img.overrideSprite = ExpeditionStorage.Perks.GetSprite(perkID);
            }
            sp = ExpeditionStorage.Perks.GetSprite(perkID);
            perkName = ExpeditionStorage.Perks.GetName(perkID);
            perkDesc = ExpeditionStorage.Perks.GetDesc(perkID);
        }
    }

    public string PerkName
    {
        get
        {
            return perkName;
        }
    }

    public string PerkDesc
    {
        get
        {
            return perkDesc;
        }
    }

    private void Start()
    {
        img = GetComponent<Image>();
        if (sp != null)
        {
            img.overrideSprite = sp;
        }
    }

    public void MouseEnter()
    {
        // The popup uses the cached text, so it matches the most recently assigned PerkID.
        AbilPopupManager.Instance.Show(perkName, perkDesc, 0.5f, 0.5f);
    }

    public void MouseLeave()
    {
        AbilPopupManager.Instance.Hide();
    }
}
