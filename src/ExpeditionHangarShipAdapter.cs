/*
 * Drives one slot in the hangar list, which either holds an ExpeditionShip or is free. The
 * background colour shows its state: transparent when free, dim when occupied, tinted on hover or
 * as a drag target, and stronger when selected. A left click makes this slot the screen manager's
 * SelectedShip, unselects whichever adapter was selected before, and shows the ship's info. During
 * a drag from the for-sale list, hovering registers this slot as
 * ExpeditionShipForSaleAdapter.HoverSlot. The mouse wheel scrolls the hangar bar while the slot is
 * hovered.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static Templates;
using static ExpeditionStorage;

public class ExpeditionHangarShipAdapter : MonoBehaviour
{
    private static readonly Color32 transparent_color = new Color32(0, 0, 0, 0);
    private static readonly Color32 highlighted_color = new Color32(0, 202, 255, 70);
    private static readonly Color32 usual_color = new Color32(0, 0, 0, 96);
    private static readonly Color32 selected_color = new Color32(0, 202, 255, 145);
    private static readonly Color32 full_white_color = new Color32(255, 255, 255, 255);

    public Image back_img, content_img;
    private Scrollbar bar;
    private ExpeditionShip ship = null;
    private bool mouseOver = false, selected = false;

    /// <summary>
    /// Stays -1 until a ship is assigned; Free and SilentFree leave it unchanged.
    /// </summary>
    private int pos_in_list = -1;

    PlaneTemplate plane_temp = null;

    private const float DOUBLE_CLICK_TIMEOUT = 0.2f;

    void Start()
    {
        // The scrollbar is fetched in Start, so Update checks it for null until then.
        bar = ExpeditionScreenManager.Instance.BarForAdaptersHangar;
    }

    public ExpeditionShip Ship
    {
        get { return ship; }
        set { ship = value; }
    }

    public bool IsFree
    {
        get { return ship == null; }
    }

    public void MouseEnter()
    {
        mouseOver = true;
        // While a for-sale ship is being dragged, even a free slot highlights and records itself
        // as the drop target.
        if (ExpeditionShipForSaleAdapter.InDrag)
        {            
            ExpeditionShipForSaleAdapter.HoverSlot = this;
            back_img.color = highlighted_color;
        }
        if (!IsFree && !selected)
        {
            back_img.color = highlighted_color;
        }
    }

    void Update()
    {
        if (mouseOver && bar!=null)
        {
            // The wheel delta is scaled by frame time times 60. At 60 fps a wheel step of 0.1
            // moves the bar by 0.1, and the speed stays about the same at other frame rates.
            bar.value += Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 60f;
        }
    }

    public int PosInList
    {
        get { return pos_in_list; }
    }

    public void MouseLeave()
    {
        mouseOver = false;
        if (ExpeditionShipForSaleAdapter.InDrag)
        {
            ExpeditionShipForSaleAdapter.HoverSlot = null;
            // Ending a drag hover clears the drop target and restores the colour for an empty or
            // occupied slot.
            back_img.color = IsFree ? transparent_color : usual_color;
        }
        else
        if (!IsFree && !selected)
        {
            back_img.color = usual_color;
        }
    }

    private void SingleClick()
    {
        // Clicks are ignored during a drag and when this slot is already selected.
        if (!ExpeditionShipForSaleAdapter.InDrag && ExpeditionScreenManager.Instance.SelectedShip != this)
        {
            if (ExpeditionScreenManager.Instance.SelectedShip != null)
            {
                // SelectedShip is held as a general reference, so it is matched against each
                // adapter type and cast so the right Unselect runs before this slot takes over.
                if ((ExpeditionScreenManager.Instance.SelectedShip).GetType() == typeof(ExpeditionShipForSaleAdapter))
                { (ExpeditionScreenManager.Instance.SelectedShip as ExpeditionShipForSaleAdapter).Unselect(); }
                if ((ExpeditionScreenManager.Instance.SelectedShip).GetType() == typeof(ExpeditionHangarShipAdapter))
                { (ExpeditionScreenManager.Instance.SelectedShip as ExpeditionHangarShipAdapter).Unselect(); }
                ExpeditionScreenManager.Instance.SelectedShip = null;
            }

            ExpeditionScreenManager.Instance.SelectedShip = this;
            ExpeditionScreenManager.Instance.ShowInfo(ship);
            back_img.color = selected_color;
            selected = true;
        }
    }

    private void DoubleClick()
    {
    }

    public void Unselect()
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

    /// <summary>
    /// Free and SilentFree differ only in the refresh method they call, and both refresh methods
    /// set the same colours and icon.
    /// </summary>
    public void Free()
    {
        ship = null;
        Changed();
    }

    public void SilentFree()
    {
        ship = null;
        ChangedSilent();
    }

    public int ShipCost
    {
        get { 
            if (plane_temp == null) { return 0; }
            else { return plane_temp.campaignCost; }
        }
    }

    /// <summary>
    /// Stores the list index and the ship's template; the template is what ShipCost reads. Call
    /// this after the slot's images are assigned, because the refresh uses them.
    /// </summary>
    public void AssignShip(ExpeditionShip s, int v)
    {
        pos_in_list = v;
        ship = s;
        plane_temp = s.Template;
        Changed();
    }

    public void Silent_AssignShip(ExpeditionShip s, int v)
    {
        pos_in_list = v;
        ship = s;
        plane_temp = s.Template;
        ChangedSilent();
    }

    /// <summary>
    /// A free slot hides both images. An occupied one shows the ship's icon at full white so the
    /// sprite's own colours show.
    /// </summary>
    private void Changed()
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
            content_img.overrideSprite = ship.Icon;
        }
    }

    private void ChangedSilent()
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
            content_img.overrideSprite = ship.Icon;
        }
    }

    public void Click(BaseEventData e)
    {
        // Free slots ignore clicks. The event is cast to PointerEventData to read the button: left
        // selects, and right calls DoubleClick.
        if (!IsFree)
        {
            PointerEventData p = e as PointerEventData;
            if (p.button == PointerEventData.InputButton.Left)
            {
                SingleClick();
            }
            else
            {
                if (p.button == PointerEventData.InputButton.Right)
                {
                    DoubleClick();
                }
            }
        }
    }
}
