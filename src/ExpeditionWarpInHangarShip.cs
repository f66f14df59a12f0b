/*
 * Represents one hangar ship icon on the warp-in screen that the player can hover, select,
 * right-click, or drag onto a warp-in slot to send the ship into battle. Dragging moves the icon
 * under the root canvas and sets the static InDrag flag. During a drag, ExpeditionWarpInSlot
 * instances report the slot under the pointer through the static HoverSlot. On release, OnEndDrag
 * places the ship, swaps it with the slot's occupant, or returns the icon to its original parent.
 * Selection is shared with slots through ExpeditionScreenManager.SelectedShipW, and availability,
 * derived from free slots and the fleet-point budget, drives the icon's tints.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExpeditionWarpInHangarShip : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Background and icon tints for the hover, normal, selected and unavailable states; the
    /// unavailable variants are red, and the unavailable icon tint lowers the icon's alpha.
    /// </summary>
    private static Color32 highlighted_color = new Color32(0, 202, 255, 70);
    private static Color32 usual_color = new Color32(0, 0, 0, 96);
    private static Color32 selected_color = new Color32(0, 202, 255, 145);
    private static Color32 unavailable_color = new Color32(255, 0, 0, 130);
    private static Color32 unavailable_content_color = new Color32(255, 255, 255, 90);
    private static Color32 usual_content_color = new Color32(255, 255, 255, 255);
    private static Color32 unavailable_selected_color = new Color32(255, 0, 0, 202);
    private static Color32 unavailable_highlight_color = new Color32(255, 0, 0, 163);

    private Scrollbar bar;
    private RectTransform this_rt;
    private Transform canvas_parent;
    private Transform this_parent;
    private ExpeditionStorage.ExpeditionShip shipTemp;
    /// <summary>
    /// Pointer offset from the icon's position at drag start, so during the drag the icon keeps the
    /// same position relative to the cursor.
    /// </summary>
    private Vector2 drag_offset;
    /// <summary>
    /// Set while the pointer is over the icon; Update uses it to route the scroll wheel to the
    /// warp-in scrollbar.
    /// </summary>
    private bool mouseOver;
    private bool selected;

    private bool available = true;

    /// <summary>
    /// Static and shared by every hangar icon and slot: true from an accepted OnBeginDrag until
    /// OnEndDrag, and slots read it to decide whether to register as the drop target.
    /// </summary>
    public static bool InDrag = false;
    /// <summary>
    /// Drop target set by ExpeditionWarpInSlot.MouseEnter during a drag and cleared by its
    /// MouseLeave; null means the icon was released outside any available slot.
    /// </summary>
    public static ExpeditionWarpInSlot HoverSlot = null;

    public Image Content;
    public Image BG;

    /// <summary>
    /// Caches the scrollbar, the original parent and the root canvas; the original parent is where
    /// a rejected drop puts the icon back.
    /// </summary>
    void Start ()
    {
        bar = ExpeditionScreenManager.Instance.BarForWarpIn;
        this_parent = this.transform.parent;
        canvas_parent = GameObject.Find("Canvas").transform;
        this_rt = this.transform as RectTransform;
    }

    public ExpeditionStorage.ExpeditionShip ShipTemp
    {
        get
        {
            return shipTemp;
        }
        // Assigning a ship swaps in its icon and re-evaluates availability, so the tint matches
        // the current fleet-point budget at once.
        set
        {
            shipTemp = value;
            if (shipTemp != null)
            {
                Content.overrideSprite = shipTemp.Icon;
            }
            RefreshAvailability();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Unavailable ships can't be dragged; InDrag stays false, so OnDrag and OnEndDrag do
        // nothing.
        if (IsAvailable)
        {
            // Clears any earlier target so a drop only counts a slot entered during this drag.
            HoverSlot = null;
            drag_offset = eventData.position - new Vector2(this_rt.position.x, this_rt.position.y);

            // Placing the icon under the canvas root, last among its siblings, draws it above the
            // rest of the UI while it follows the pointer.
            this.transform.SetParent(canvas_parent);
            this.transform.SetAsLastSibling();
            this_rt.localScale = new Vector3(1, 1, 1);

            // With raycasts on, the dragged icon would sit under the pointer and keep the slots
            // below from receiving their enter and leave events.
            Content.raycastTarget = false;
            BG.raycastTarget = false;

            // Clears the shared selection; because of the exact-type checks, only a hangar ship or
            // a slot gets an Unselect call.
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
            Unselect();

            AbilPopupManager.Instance.Hide();
            ExpeditionScreenManager.Instance.HideInfo();

            InDrag = true;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (InDrag)
        {
            // When MainMenuStarter exists, the icon goes to the mouse's world position through the
            // main camera; otherwise it follows the screen pointer minus the grab offset.
            if (MainMenuStarter.getInstance() != null)
            {
                this_rt.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
            }
            else
            {
                this_rt.position = eventData.position - drag_offset;
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (InDrag)
        {
            // Released outside any slot: the icon goes back under its original parent.
            if (HoverSlot == null)
            {
                this.transform.SetParent(this_parent);
            }
            else
            {
                if (HoverSlot.IsFree)
                {
                    // On a successful add, the slot becomes the selection and shows the ship's
                    // info, and this icon is destroyed because the ship now sits in the slot.
                    if (ExpeditionScreenManager.Instance.WARPIN_AddShipToBattle(shipTemp, HoverSlot))
                    {
                        HoverSlot.MouseEnter();
                        ExpeditionScreenManager.Instance.SelectedShipW = HoverSlot;
                        ExpeditionScreenManager.Instance.ShowInfo(HoverSlot.ShipTemp);

                        Destroy(this.gameObject);
                    }
                    else
                    {
                        this.transform.SetParent(this_parent);
                        HoverSlot.MouseLeave();
                    }
                }
                else
                {
                    // Can replace a ship
                    if (ExpeditionScreenManager.Instance.CurrentFP - (HoverSlot.ShipTemp.Template.campaignCost) + (shipTemp.Template.campaignCost) <= ExpeditionMode.Instance.PlayerFpLimit - ((HoverSlot.ShipTemp.Template.HaveFPBonus) ? (HoverSlot.ShipTemp.Template.FPBonus) : 0))
                    {
                        // The check above removes the occupant's cost, adds this ship's cost, and
                        // subtracts the occupant's bonus from the limit. With CurrentFP 10,
                        // occupant cost 4, this cost 6 and limit 15, the total is 12 ≤ 15 and the
                        // swap is allowed. An occupant bonus of 5 lowers the limit to 10 and
                        // rejects it.
                        HoverSlot.MouseEnter();
                        
                        // The occupant is removed before this ship is added to the same slot,
                        // matching the order of the budget arithmetic above.
                        ExpeditionScreenManager.Instance.WARPIN_RemoveShipToBattle(HoverSlot.ShipTemp, HoverSlot);
                        ExpeditionScreenManager.Instance.WARPIN_AddShipToBattle(shipTemp, HoverSlot);
                        ExpeditionScreenManager.Instance.SelectedShipW = HoverSlot;
                        ExpeditionScreenManager.Instance.ShowInfo(HoverSlot.ShipTemp);
                        Destroy(this.gameObject);
                    }
                    else
                    {
                        HoverSlot.MouseLeave();
                        this.transform.SetParent(this_parent);
                    }
                }
            }
            // Restores raycasts and clears InDrag for every drop outcome; this still runs on the
            // destroy paths because Unity's Destroy takes effect later in the frame.
            Content.raycastTarget = true;
            BG.raycastTarget = true;
            InDrag = false;
        }
    }

    /// <summary>
    /// Does nothing during a drag. Otherwise it shows the name, class and cost, or the reason the
    /// ship is unavailable, and tints the background unless the icon is selected, so the selection
    /// color survives hovering.
    /// </summary>
    public void MouseEnter()
    {
        mouseOver = true;
        if (!InDrag)
        {
            if (IsAvailable)
            {
                AbilPopupManager.Instance.Show(shipTemp.ShipName, "Class: " + shipTemp.Template.classname + "\nFleet points cost: " + shipTemp.Template.campaignCost, 0, 0);
                if (!selected)
                {
                    BG.color = highlighted_color;
                }
            }
            else
            {
                AbilPopupManager.Instance.Show("<color=red>Unavailable</color>", "Fleet points limit reached or no free slots available", 0, 0);
                if (!selected)
                {
                    BG.color = unavailable_highlight_color;
                }
            }
        }
    }
    /// <summary>
    /// Resets both tints to the normal or unavailable pair; it runs on every IsAvailable
    /// assignment, even one that doesn't change the value.
    /// </summary>
    private void AvailabilityChanged()
    {
        if (IsAvailable)
        {
            BG.color = usual_color;
            Content.color = usual_content_color;
        }
        else
        {
            BG.color = unavailable_color;
            Content.color = unavailable_content_color;
        }
    }
    /// <summary>
    /// Does nothing during a drag or when this icon is already selected; otherwise it takes over
    /// the shared selection and shows the ship's info.
    /// </summary>
    private void SingleClick()
    {
        if (!InDrag)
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
                if (IsAvailable)
                {
                    BG.color = selected_color;
                }
                else
                {
                    BG.color = unavailable_selected_color;
                    // While selected, an unavailable icon shows its picture at full opacity;
                    // Unselect dims it again.
                    Content.color = usual_content_color;
                }
                
                selected = true;
            }
        }
    }
    /// <summary>
    /// Reached through a right-click on an available icon (see Click), not through timed clicks; it
    /// clears the selection and adds the ship to battle without naming a slot.
    /// </summary>
    private void DoubleClick()
    {
        if (!InDrag)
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

            ExpeditionScreenManager.Instance.WARPIN_AddShipToBattle(shipTemp);
            ExpeditionScreenManager.Instance.HideInfo();
            AbilPopupManager.Instance.Hide();
        }
    }
    public void Unselect()
    {
        if (IsAvailable)
        {
            BG.color = usual_color;
        }
        else
        {
            BG.color = unavailable_color;
            Content.color = unavailable_content_color;
        }
        selected = false;
    }
    /// <summary>
    /// Always hides the popup and clears the hover flag, but leaves a selected icon's color alone.
    /// </summary>
    public void MouseLeave()
    {
        mouseOver = false;
        AbilPopupManager.Instance.Hide();
        if (IsAvailable)
        {
            if (!selected)
            {
                BG.color = usual_color;
            }
        }
        else
        {
            if (!selected)
            {
                BG.color = unavailable_color;
            }
        }
    }
    /// <summary>
    /// With an axis value of 0.1 at 60 fps (deltaTime about 0.0167), the scrollbar value moves by
    /// about 0.1 per frame.
    /// </summary>
    void Update()
    {
        if (mouseOver && bar != null)
        {
            bar.value += Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 60;
        }
    }

    public bool IsAvailable
    {
        get
        {
            return available;
        }

        set
        {
            available = value;
            AvailabilityChanged();
        }
    }

    /// <summary>
    /// Unavailable when no warp-in slot is free or when this ship's cost would push past the limit.
    /// For example, CurrentFP 12 plus cost 5 gives 17, which exceeds a limit of 16.
    /// </summary>
    public void RefreshAvailability()
    {
        if (ExpeditionScreenManager.Instance.FreeWarpInSlot == null)
        {
            IsAvailable = false;
            return;
        }

        if (ExpeditionScreenManager.Instance.CurrentFP + shipTemp.Template.campaignCost > ExpeditionMode.Instance.PlayerFpLimit)
        {
            IsAvailable = false;
            return;
        }
        IsAvailable = true;
    }

    /// <summary>
    /// Left-click selects; right-click sends the ship to battle only if it is available; other
    /// buttons are ignored.
    /// </summary>
    public void Click(BaseEventData e)
    {
        PointerEventData button = e as PointerEventData;
        if (button.button == PointerEventData.InputButton.Left)
        {
            SingleClick();
        }
        else if (button.button == PointerEventData.InputButton.Right && IsAvailable)
        {
            DoubleClick();
        }
    }
}
