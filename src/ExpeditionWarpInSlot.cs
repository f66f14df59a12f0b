/*
 * Represents one warp-in slot that can hold an expedition ship, shows its state by tinting a
 * background image and an icon image, and acts as a drop target for dragged hangar icons. A slot
 * is usable only when the current rank reaches RankAvailableID, and its number, read from a child
 * label, makes it AI- or player-controlled. During a drag, hovering sets
 * ExpeditionWarpInHangarShip.HoverSlot, which the hangar icon reads on release. Left-click selects
 * an occupied slot through ExpeditionScreenManager.SelectedShipW, and right-click removes its ship
 * from battle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExpeditionWarpInSlot : MonoBehaviour
{
    /// <summary>
    /// Used to hide both the background and the icon of an empty available slot.
    /// </summary>
    private static Color32 transparent_color = new Color32(0, 0, 0, 0);
    private static Color32 highlighted_color = new Color32(0, 202, 255, 70);
    private static Color32 usual_color = new Color32(0, 0, 0, 96);
    private static Color32 selected_color = new Color32(0, 202, 255, 145);
    private static Color32 full_white_color = new Color32(255, 255, 255, 255);
    private static Color32 unavailable_color = new Color32(255, 0, 0, 130);

    public Image back_img;
    public Image content_img;

    /// <summary>
    /// Slot number taken from the child label; numbers 7 and above mark the slot as AI-controlled.
    /// </summary>
    private int num;
    private bool aiControl;
    private ExpeditionStorage.ExpeditionShip shipTemp;
    private bool available = true;
    /// <summary>
    /// Minimum rank ID for this slot, compared with ExpeditionMode.Instance.CurrentRankID on
    /// enable.
    /// </summary>
    public int RankAvailableID = 0;

    private bool selected = false;

    private const float DOUBLE_CLICK_TIMEOUT = 0.2f;
    /// <summary>
    /// Availability is recomputed each time the slot is enabled, so a rank gained while it was
    /// disabled takes effect when it reappears.
    /// </summary>
    void OnEnable()
    {
        available = ExpeditionMode.Instance.CurrentRankID >= RankAvailableID;
    }
    void Start()
    {
        // Expects the third child to hold a Text whose content is an integer, since int.Parse
        // throws otherwise; for example, "8" gives num 8 and AI control.
        num = int.Parse(transform.GetChild(2).GetComponent<Text>().text);
        aiControl = num >= 7;
        // Each slot starts empty and repainted for its availability.
        SilentFree();
    }

    public ExpeditionStorage.ExpeditionShip ShipTemp
    {
        get
        {
            return shipTemp;
        }
        // Setting the ship repaints the slot through Changed, just as AssignShip does.
        set
        {
            shipTemp = value;
            Changed();
        }
    }
    public bool Available
    {
        get
        {
            return available;
        }
    }
    public bool IsFree
    {
        get
        {
            return shipTemp == null;
        }
    }
    public void MouseEnter()
    {
        // Only available slots become the drop target; hovering an unavailable slot during a drag
        // leaves HoverSlot unchanged.
        if (ExpeditionWarpInHangarShip.InDrag && Available)
        {
            ExpeditionWarpInHangarShip.HoverSlot = this;
            back_img.color = highlighted_color;
        }

        // The popup text depends on control type and occupancy, and an unavailable slot names the
        // rank it needs.
        if (Available)
        {
            if (!IsFree)
            {
                if (aiControl)
                {
                    AbilPopupManager.Instance.Show("Slot " + num, "Control: <color=lightblue>AI</color>" + "\n" + shipTemp.ShipName + "\nClass: " + shipTemp.Template.classname + "\nFleet points cost: " + shipTemp.Template.campaignCost, 1, 0.5f);
                }
                else
                {
                    AbilPopupManager.Instance.Show("Slot " + num, "Control: <color=lightblue>Player</color>" + "\n" + shipTemp.ShipName + "\nClass: " + shipTemp.Template.classname + "\nFleet points cost: " + shipTemp.Template.campaignCost, 1, 0.5f);
                }
                if (!selected)
                {
                    back_img.color = highlighted_color;
                }
                    
            }
            else
            {
                if (aiControl)
                {
                    AbilPopupManager.Instance.Show("Slot " + num, "Control: <color=lightblue>AI</color>\nFree", 1, 0.5f);
                }
                else
                {
                    AbilPopupManager.Instance.Show("Slot " + num, "Control: <color=lightblue>Player</color>\nFree", 1, 0.5f);
                }
            }
        }
        else
        {
            if (aiControl)
            {
                AbilPopupManager.Instance.Show("Slot " + num, "Control: <color=lightblue>AI</color>\n<color=red>Unavailable</color>\nNeeded rank:\n<color=lightblue>" + ExpeditionStorage.getRank(RankAvailableID).Name + "</color>", 1, 0.5f);
            }
            else
            {
                AbilPopupManager.Instance.Show("Slot " + num, "Control: <color=lightblue>Player</color>\n<color=red>Unavailable</color>\nNeeded rank:\n<color=lightblue>" + ExpeditionStorage.getRank(RankAvailableID).Name + "</color>", 1, 0.5f);
            }
        }
    }
    /// <summary>
    /// During a drag, leaving clears HoverSlot and restores the empty or occupied tint. Outside a
    /// drag, only an occupied, unselected slot resets, because MouseEnter doesn't highlight an
    /// empty slot then. The popup is hidden in every case.
    /// </summary>
    public void MouseLeave()
    {
        if (Available)
        {
            if (ExpeditionWarpInHangarShip.InDrag)
            {
                ExpeditionWarpInHangarShip.HoverSlot = null;
                if (IsFree)
                {
                    back_img.color = transparent_color;
                }
                else
                {
                    back_img.color = usual_color;
                }
            }
            else
            {
                if ((!IsFree) && (!selected))
                {
                    back_img.color = usual_color;
                }
            }
        }

        AbilPopupManager.Instance.Hide();
    }
    /// <summary>
    /// Click calls this only for occupied slots; it selects this slot unless it is already
    /// selected, replacing the previous selection.
    /// </summary>
    private void SingleClick()
    {
        if (Available)
        {
            if (ExpeditionScreenManager.Instance.SelectedShipW != this)
            {
                if (ExpeditionScreenManager.Instance.SelectedShipW != null)
                {
                    if (ExpeditionScreenManager.Instance.SelectedShipW.GetType() == typeof(ExpeditionWarpInHangarShip))
                    {
                        (ExpeditionScreenManager.Instance.SelectedShipW as ExpeditionWarpInHangarShip).Unselect();
                    }
                    if (ExpeditionScreenManager.Instance.SelectedShipW.GetType() == typeof(ExpeditionWarpInSlot))
                    {
                        (ExpeditionScreenManager.Instance.SelectedShipW as ExpeditionWarpInSlot).Unselect();
                    }
                    ExpeditionScreenManager.Instance.SelectedShipW = null;
                }
                ExpeditionScreenManager.Instance.SelectedShipW = this;
                ExpeditionScreenManager.Instance.ShowInfo(shipTemp);
                back_img.color = selected_color;

                selected = true;
            }
        }
    }
    /// <summary>
    /// Runs on a right-click of an occupied, available slot: clears the selection and asks the
    /// screen manager to remove this slot's ship from battle.
    /// </summary>
    private void DoubleClick()
    {
        if (Available)
        {
            FleetManager.Instance.HideInfo();
            if (ExpeditionScreenManager.Instance.SelectedShipW != null)
            {
                if (ExpeditionScreenManager.Instance.SelectedShipW.GetType() == typeof(ExpeditionWarpInHangarShip))
                {
                    (ExpeditionScreenManager.Instance.SelectedShipW as ExpeditionWarpInHangarShip).Unselect();
                }
                if (ExpeditionScreenManager.Instance.SelectedShipW.GetType() == typeof(ExpeditionWarpInSlot))
                {
                    (ExpeditionScreenManager.Instance.SelectedShipW as ExpeditionWarpInSlot).Unselect();
                }
                ExpeditionScreenManager.Instance.SelectedShipW = null;
            }

            ExpeditionScreenManager.Instance.WARPIN_RemoveShipToBattle(shipTemp, this);
            ExpeditionScreenManager.Instance.HideInfo();
        }
    }
    /// <summary>
    /// Only an available slot resets its tint and selected flag.
    /// </summary>
    public void Unselect()
    {
        if (Available)
        {
            if (IsFree)
            {
                back_img.color = transparent_color;
            }
            else
            {
                back_img.color = usual_color;
            }
            selected = false;
        }
    }
    /// <summary>
    /// Free and AssignShip repaint through Changed, which skips the repaint when an image reference
    /// is unassigned; the Silent variants use ChangedSilent, which paints without that check.
    /// </summary>
    public void Free()
    {
        shipTemp = null;
        Changed();
    }
    public void SilentFree()
    {
        shipTemp = null;
        ChangedSilent();
    }
    public void AssignShip(ExpeditionStorage.ExpeditionShip s)
    {
        shipTemp = s;
        Changed();
    }
    public void Silent_AssignShip(ExpeditionStorage.ExpeditionShip s)
    {
        shipTemp = s;
        ChangedSilent();
    }

    private void Changed()
    {
        if (back_img == null)
        {
            return;
        }
        if (content_img == null)
        {
            return;
        }
        // An unavailable slot shows a red background and hides the icon, whatever ship it holds.
        if (Available)
        {
            if (IsFree)
            {
                back_img.color = transparent_color;
                content_img.color = transparent_color;
            }
            else
            {
                back_img.color = usual_color;
                content_img.color = full_white_color;
                content_img.overrideSprite = shipTemp.Icon;
            }
        }
        else
        {
            back_img.color = unavailable_color;
            content_img.color = transparent_color;
            content_img.overrideSprite = null;
        }
    }

    private void ChangedSilent()
    {
        if (Available)
        {
            if (IsFree)
            {
                back_img.color = transparent_color;
                content_img.color = transparent_color;
            }
            else
            {
                back_img.color = usual_color;
                content_img.color = full_white_color;
                content_img.overrideSprite = shipTemp.Icon;
            }
        }
        else
        {
            back_img.color = unavailable_color;
            content_img.color = transparent_color;
            content_img.overrideSprite = null;
        }
    }

    /// <summary>
    /// Empty slots ignore clicks; for an occupied slot, left-click selects and right-click removes
    /// the ship.
    /// </summary>
    public void Click(BaseEventData e)
    {
        if (!IsFree)
        {
            PointerEventData button = e as PointerEventData;
            if (button.button == PointerEventData.InputButton.Left)
            {
                SingleClick();
            }
            else if (button.button == PointerEventData.InputButton.Right)
            {
                DoubleClick();
            }
        }
    }
}
