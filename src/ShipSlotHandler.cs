/*
 * Handles one slot in the chosen-fleet row, where a shipID of -1 marks the slot as free. Assigning
 * or freeing a ship caches its template and repaints the icon and background. The plain versions
 * then call FleetManager.UpdateFleet, while the Silent versions only repaint. Hover colours follow
 * drags from the offered list by setting AvailableShipHandler.HoverSlot. On an occupied slot, a
 * left click selects it and shows its info, and a right click empties it. Start fetches both
 * Images from the child hierarchy, so any repaint must come after Start.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//хэндлер для контейнеров выбранных кораблей
public class ShipSlotHandler : MonoBehaviour
{

    #region Visual info
    private Image back_img;
    private Image content_img;
    private bool selected = false;
    private const float DOUBLE_CLICK_TIMEOUT = 0.2f;
        
    /// <summary>
    /// Background colours: free slots are transparent, occupied ones are dim, and hover and
    /// selection use two strengths of cyan.
    /// </summary>
    private static Color32 transparent_color = new Color32(0, 0, 0, 0);
    private static Color32 highlighted_color = new Color32(0, 202, 255, 70);
    private static Color32 usual_color = new Color32(0, 0, 0, 96);
    private static Color32 selected_color = new Color32(0, 202, 255, 145);
    private static Color32 full_white_color = new Color32(255, 255, 255, 255);
    #endregion

    // Use this for initialization
    void Start()
    {
        back_img = transform.GetChild(0).GetComponent<Image>();
        content_img = back_img.transform.GetChild(0).GetComponent<Image>();
    }

    #region Logic
    private int shipID = -1;
    public int ShipID { get { return shipID; } }
    /// <summary>
    /// -1 is the only free marker; Free and SilentFree set it back.
    /// </summary>
    public bool IsFree { get { return shipID == -1; } }
    /// <summary>
    /// While a drag is under way, any slot becomes the drop target and lights up, whether free or
    /// not. Otherwise only occupied, unselected slots light up.
    /// </summary>
    public void MouseEnter()
    {
        //дабы не затиралось если мы кинули корбаль в этот контейнер
        if (AvailableShipHandler.InDrag)
        {
            AvailableShipHandler.HoverSlot = this;
            back_img.color = highlighted_color;
        }

        if (!IsFree)
        {
            if (!selected)
            {
                back_img.color = highlighted_color;
            }
        }
    }

    /// <summary>
    /// During a drag, the drop target is cleared and the base colour restored. Otherwise an
    /// occupied slot returns to dim unless it is selected.
    /// </summary>
    public void MouseLeave()
    {
        if (AvailableShipHandler.InDrag)
        {
            AvailableShipHandler.HoverSlot = null;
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
            if (!IsFree)
            {
                if (!selected)
                {
                    back_img.color = usual_color;
                }
            }
        }
    }

    /// <summary>
    /// Ignored during a drag, or when this slot is already the pick. Otherwise the old pick of
    /// either type is unselected first, and then this slot takes over and shows its info.
    /// </summary>
    private void SingleClick()
    {
        if (!AvailableShipHandler.InDrag && FleetManager.Instance.SelectedShip != this)
        {
            if (FleetManager.Instance.SelectedShip != null)
            {
                if (FleetManager.Instance.SelectedShip.GetType() == typeof(AvailableShipHandler))
                {
                    (FleetManager.Instance.SelectedShip as AvailableShipHandler).Unselect();
                }

                if (FleetManager.Instance.SelectedShip.GetType() == typeof(ShipSlotHandler))
                {
                    (FleetManager.Instance.SelectedShip as ShipSlotHandler).Unselect();
                }

                FleetManager.Instance.SelectedShip = null;
            }
            FleetManager.Instance.SelectedShip = this;
            FleetManager.Instance.ShowInfo(ShipID);
            back_img.color = selected_color;
            selected = true;
        }
    }

    /// <summary>
    /// Reached by right click. It hides the info, drops any current pick, then empties the slot,
    /// which updates the fleet through Changed.
    /// </summary>
    private void DoubleClick()
    {
        if (!AvailableShipHandler.InDrag)
        {
            FleetManager.Instance.HideInfo();
            if (FleetManager.Instance.SelectedShip != null)
            {
                if (FleetManager.Instance.SelectedShip.GetType() == typeof(AvailableShipHandler))
                {
                    (FleetManager.Instance.SelectedShip as AvailableShipHandler).Unselect();
                }

                if (FleetManager.Instance.SelectedShip.GetType() == typeof(ShipSlotHandler))
                {
                    (FleetManager.Instance.SelectedShip as ShipSlotHandler).Unselect();
                }
                
                FleetManager.Instance.SelectedShip = null;
            }
            Free();
        }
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

    public void Free()
    {
        shipID = -1;
        plane_temp = null;
        Changed();
    }

    public void SilentFree()
    {
        shipID = -1;
        plane_temp = null;
        ChangedSilent();
    }

    /// <summary>
    /// An empty slot costs 0 and gives no bonus.
    /// </summary>
    public int ShipCost
    {
        get {
            if (plane_temp == null)
            {
                return 0;
            }
            return plane_temp.campaignCost;

        }
    }

    public int ShipFPBonus
    {
        get
        {
            if (plane_temp == null)
            {
                return 0;
            }
            return plane_temp.FPBonus;
        }
    }

    private Templates.PlaneTemplate plane_temp;
    /// <summary>
    /// The template is cached so ShipCost and ShipFPBonus need no further lookup. Changed then
    /// repaints the slot and re-totals the fleet.
    /// </summary>
    public void AssignShip(int id)
    {
        shipID = id;
        plane_temp = Templates.getInstance().getPlaneTemplate(shipID);
        Changed();
    }

    public void Silent_AssignShip(int id)
    {
        shipID = id;
        plane_temp = Templates.getInstance().getPlaneTemplate(shipID);
        ChangedSilent();
    }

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
            content_img.overrideSprite = Resources.Load<Sprite>("ships_icons/" + shipID);
        }

        FleetManager.Instance.UpdateFleet();
    }

    /// <summary>
    /// Same repaint as Changed, but without the UpdateFleet call.
    /// </summary>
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
            content_img.overrideSprite = Resources.Load<Sprite>("ships_icons/" + shipID);
        }
    }
    #endregion

    /// <summary>
    /// Empty slots ignore clicks. e must be a PointerEventData, since its button picks select or
    /// clear.
    /// </summary>
    public void Click(BaseEventData e)
    {
        if (!IsFree)
        {
            PointerEventData event_data = e as PointerEventData;
            if (event_data.button == PointerEventData.InputButton.Left)
            {
                SingleClick();
            }
            else if (event_data.button == PointerEventData.InputButton.Right)
            {
                DoubleClick();
            }
        }
    }
}
