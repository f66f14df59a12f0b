/*
 * Shows one ship for sale as a list tile whose colours, popup text and rank badge follow its
 * ShipAvailableStatus. A ship is bought in one of two ways, both ending in
 * ExpeditionScreenManager.BuyShip: dropping a dragged clone of the tile on a free hangar slot
 * (HoverSlot) with enough money, or right-clicking an available tile. Selection is shared with
 * hangar tiles through the manager's SelectedShip, so selecting or dragging here first unselects
 * the tile that was selected before. The static InDrag flag is shared by every tile of this type,
 * and while it is set, hover and click handling skip their popups and colour changes on all of
 * them.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ExpeditionShipForSaleAdapter : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
     /// <summary>
     /// Background and content tints as RGBA bytes; the unavailable variants are red backgrounds,
     /// and the low alpha of unavailable_content_color dims the icon and the rank badge.
     /// </summary>
     static Color32 highlighted_color = new Color32(0, 202, 255, 70);
     static Color32 usual_color = new Color32(0, 0, 0, 96);
     static Color32 selected_color = new Color32(0, 202, 255, 145);

     static Color32 unavailable_color = new Color32(255, 0, 0, 130);
     static Color32 unavailable_content_color = new Color32(255, 255, 255, 90);

     static Color32 usual_content_color = new Color32(255, 255, 255, 255);

     static Color32 unavailable_selected_color = new Color32(255, 0, 0, 202);

     static Color32 unavailable_highlight_color = new Color32(255, 0, 0, 163);

     /// <summary>
     /// Zero alpha hides NeededRankImage without disabling it.
     /// </summary>
     static Color32 full_transparency = new Color32(255, 255, 255, 0);

     /// <summary>
     /// Scrollbar that the mouse wheel moves in Update while the pointer is over this tile; it is
     /// fetched in Start.
     /// </summary>
     Scrollbar bar;

     public Image Content;
     public Image BG;

     public Image NeededRankImage;

     /// <summary>
     /// Holds this tile's own RectTransform at first, but OnBeginDrag points it at the dragged
     /// clone, which is then what OnDrag moves.
     /// </summary>
     private RectTransform this_rt;

     /// <summary>
     /// Root canvas found by name in Start; the drag clone is reparented here so it can leave the
     /// scroll list and draw above it.
     /// </summary>
     private Transform canvas_parent;
     private Transform this_parent;
     
     /// <summary>
     /// True from a successful OnBeginDrag until OnEndDrag; OnDrag and OnEndDrag act only while it
     /// is set, so a drag rejected at its start does nothing.
     /// </summary>
     public static bool InDrag = false;

     ShipAvailableStatus availableStatus = ShipAvailableStatus.AVAILABLE;

     /// <summary>
     /// Setting the status recolours the tile at once through AvailabilityChanged, which reads
     /// shipTemp.Rank for the two rank statuses, so ShipTemp must be assigned first.
     /// </summary>
     public ShipAvailableStatus AvailableStatus {
          get {
               return availableStatus;
          }
          set {
               availableStatus = value;
               AvailabilityChanged();
          }
     }

     void Start () {
          bar = ExpeditionScreenManager.Instance.BarForAdaptersSale;

          this_parent = transform.parent;

          // Needs a GameObject named exactly "Canvas"; GameObject.Find returns null otherwise, and
          // .transform would then throw.
          canvas_parent = GameObject.Find("Canvas").transform;

          this_rt = transform as RectTransform;
     }

     /// <summary>
     /// The clone made for the current drag and its adapter; they are valid only between
     /// OnBeginDrag and OnEndDrag.
     /// </summary>
     GameObject _dragging_go;
     ExpeditionShipForSaleAdapter _dragging_adapter;
     
     /// <summary>
     /// Pointer position minus clone position at drag start, so the tile keeps the point where it
     /// was grabbed instead of jumping its pivot to the cursor.
     /// </summary>
     Vector2 drag_offset;

     /// <summary>
     /// Unavailable tiles can't be dragged, and returning here leaves InDrag false, so OnDrag and
     /// OnEndDrag ignore the gesture.
     /// </summary>
     public void OnBeginDrag(PointerEventData eventData)
     {
               if (!IsAvailable)
                    return;
                    
               // The clone is a copy of this GameObject, so it looks like this tile; its position
               // is then set to match this tile before it is reparented.
               _dragging_go = Instantiate(gameObject);
               this_rt = _dragging_go.transform as RectTransform;
               this_rt.position = (transform as RectTransform).position;
               // SetParent keeps the world position by default, and SetAsLastSibling makes the
               // clone render after its siblings, on top of them.
               _dragging_go.transform.SetParent(canvas_parent);

               _dragging_go.transform.SetAsLastSibling();

               (_dragging_go.transform as RectTransform).localScale = new Vector3(1f, 1f, 1f);
               
               // Cleared so that a slot from an earlier gesture can't count; OnEndDrag buys only
               // if HoverSlot is non-null on release.
               HoverSlot = null;
               
               // Example: a pointer at (500, 300) and a clone at (480, 290) give an offset of (20,
               // 10); a later pointer at (600, 350) puts the clone at (580, 340) in OnDrag.
               drag_offset = eventData.position - new Vector2(this_rt.position.x, this_rt.position.y);

               
               _dragging_adapter = _dragging_go.GetComponent<ExpeditionShipForSaleAdapter>();
               // The clone's ShipTemp setter applies the ship icon to the clone's own Content
               // image.
               _dragging_adapter.ShipTemp = shipTemp;


               // With raycasting off, the clone's images no longer catch pointer hits, so whatever
               // lies under the cursor, such as a hangar slot, still gets enter and exit events
               // during the drag.
               _dragging_adapter.Content.raycastTarget = false;
               _dragging_adapter.BG.raycastTarget = false;

               // GetType equality matches only these exact classes, so each branch calls its own
               // type's Unselect before the manager's selection is cleared.
               if (ExpeditionScreenManager.Instance.SelectedShip != null)
               {
                    if (ExpeditionScreenManager.Instance.SelectedShip.GetType() == typeof(ExpeditionHangarShipAdapter))
                    {
                         (ExpeditionScreenManager.Instance.SelectedShip as ExpeditionHangarShipAdapter).Unselect();
                    }
                    if (ExpeditionScreenManager.Instance.SelectedShip.GetType() == typeof(ExpeditionShipForSaleAdapter))
                    {
                         (ExpeditionScreenManager.Instance.SelectedShip as ExpeditionShipForSaleAdapter).Unselect();
                    }

                    ExpeditionScreenManager.Instance.SelectedShip = null;
               }

               // Also resets this tile's colours, since starting a drag drops any selection and
               // hides the popup and the info panel.
               Unselect();

               AbilPopupManager.Instance.Hide();
               ExpeditionScreenManager.Instance.HideInfo();

               InDrag = true;
     }

     public void OnDrag(PointerEventData eventData) {
          if (InDrag)
          {
               // When a MainMenuStarter instance exists, the clone follows the mouse in camera
               // world space and drag_offset is ignored; otherwise it follows the screen pointer
               // minus drag_offset.
               if (MainMenuStarter.getInstance() != null) {
                   this_rt.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
               } else {
                   this_rt.position = eventData.position - drag_offset;
               }
          }
     }

     public void OnEndDrag(PointerEventData eventData) {
          if (InDrag)
          {
               // A purchase needs a hovered slot that reports IsFree and money at least equal to
               // Cost; with Cost 500, 500 credits buy and 499 don't. A drop anywhere else just
               // throws the clone away.
               if (HoverSlot != null && HoverSlot.IsFree && ExpeditionMode.Instance.CurrentMoney >= shipTemp.Cost) 
               {
                    ExpeditionScreenManager.Instance.BuyShip(shipTemp);
               }

               

               _dragging_adapter.Content.raycastTarget = true;
               _dragging_adapter.BG.raycastTarget = true;

               // Destroy takes effect at the end of the frame; clearing InDrag then lets hover and
               // clicks work again.
               Destroy(_dragging_go);

               InDrag = false;
          }
     }




     /// <summary>
     /// The ship this tile shows; MouseEnter, DoubleClick and NeededRank use it without a null
     /// check, so it must be set before the tile is used.
     /// </summary>
     private ExpeditionStorage.ExpeditionShip shipTemp = null;
     public ExpeditionStorage.ExpeditionShip ShipTemp {
          get {
               return shipTemp;
          }

          set {
               shipTemp = value;
               // A null value leaves the previous sprite on Content.
               if (shipTemp != null)
               {
                    Content.overrideSprite = shipTemp.Icon;
               }
          }
     }


     /// <summary>
     /// mouseOver drives wheel scrolling in Update; selected stops hover and leave from overwriting
     /// the selection colour.
     /// </summary>
     bool mouseOver = false;

     bool selected = false;

     /// <summary>
     /// Static hangar slot under the pointer, shared by all sale tiles; here it is only cleared at
     /// drag start and read at drag end.
     /// </summary>
     public static ExpeditionHangarShipAdapter HoverSlot = null;

     public void MouseEnter() {
          mouseOver = true;
          
          
          if (!InDrag)
          {
               if (IsAvailable)
               {
                    // Hover colour is skipped when the tile is selected, so the stronger selected
                    // tint stays.
                    AbilPopupManager.Instance.Show("Available", "Cost: " + shipTemp.Cost + "\nFleet Points cost: " + shipTemp.CampCost, 0, 0);
                    if (!selected)
                    {
                         BG.color = highlighted_color;
                    }
               }
               else
               {
                    if (availableStatus == ShipAvailableStatus.NO_ENOUGH_CREDITS)
                    {
                         // The shortfall is Cost minus CurrentMoney; Cost 500 with 320 credits
                         // shows 180 more needed.
                         AbilPopupManager.Instance.Show("<color=red>Unavailable</color>", "Not enough Credits!\n<color=lightblue>" + (shipTemp.Cost - ExpeditionMode.Instance.CurrentMoney) + "</color> more Credits needed\nFleet Points cost: " + shipTemp.CampCost, 0, 0);
                    }
                    else if (availableStatus == ShipAvailableStatus.NO_ENOUGH_SLOTS)
                    {
                         AbilPopupManager.Instance.Show("<color=red>Unavailable</color>", "No space in hangar\nFleet Points cost: " + shipTemp.CampCost, 0, 0);
                    }
                    else if (availableStatus == ShipAvailableStatus.NO_RANK_REACHED)
                    {
                         AbilPopupManager.Instance.Show("<color=red>Unavailable</color>", "Needed rank:\n<color=lightblue>"+shipTemp.Rank.Name+"</color>\nFleet Points cost: " + shipTemp.CampCost, 0, 0);
                    }
                    else if (availableStatus == ShipAvailableStatus.NO_RANK_NO_CREDITS)
                    {
                         AbilPopupManager.Instance.Show("<color=red>Unavailable</color>", "Needed rank:\n<color=lightblue>"+shipTemp.Rank.Name+"</color>\n\nNot enough Credits!\n<color=lightblue>" + (shipTemp.Cost - ExpeditionMode.Instance.CurrentMoney) + "</color> more Credits needed\nFleet Points cost: " + shipTemp.CampCost, 0, 0);
                    }
                    if (!selected)
                    {
                         BG.color = unavailable_highlight_color;
                    }
               }
          }
     }

     /// <summary>
     /// Rebuilds the base look from scratch and ignores selected, so a status change replaces any
     /// hover or selection colour; the rank badge is shown, dimmed, only for the two rank statuses.
     /// </summary>
     private void AvailabilityChanged() {
          if (IsAvailable)
          {
               BG.color = usual_color;
               Content.color = usual_content_color;

               NeededRankImage.color = full_transparency;
          }
          else
          {
               BG.color = unavailable_color;
               Content.color = unavailable_content_color;

               
               if (availableStatus == ShipAvailableStatus.NO_RANK_REACHED 
               || availableStatus == ShipAvailableStatus.NO_RANK_NO_CREDITS)
               {
                    NeededRankImage.overrideSprite = shipTemp.Rank.Img;

                    NeededRankImage.color = unavailable_content_color;
               }
               else 
               {
                    NeededRankImage.color = full_transparency;
               }
          }
     }

     /// <summary>
     /// Zero when no ship is assigned, whereas NeededRank needs shipTemp to be set.
     /// </summary>
     public int ShipCost {
          get {
               if (shipTemp == null)
               return 0;

               return shipTemp.Cost;
          }
     }

     /// <summary>
     /// Left-click path. Clicking the tile that is already selected does nothing; otherwise the old
     /// selection of either tile type is unselected, this tile becomes the manager's SelectedShip
     /// and its info is shown.
     /// </summary>
     void SingleClick() {
          if (!InDrag)
          {
               if (ExpeditionScreenManager.Instance.SelectedShip != this)
               {
                    if (ExpeditionScreenManager.Instance.SelectedShip != null)
                    {
                         if (ExpeditionScreenManager.Instance.SelectedShip.GetType() == typeof(ExpeditionShipForSaleAdapter))
                         {
                              (ExpeditionScreenManager.Instance.SelectedShip as ExpeditionShipForSaleAdapter).Unselect();
                         }
                         if (ExpeditionScreenManager.Instance.SelectedShip.GetType() == typeof(ExpeditionHangarShipAdapter))
                         {
                              (ExpeditionScreenManager.Instance.SelectedShip as ExpeditionHangarShipAdapter).Unselect();
                         }

                         ExpeditionScreenManager.Instance.SelectedShip = null;
                    }
                    
                    ExpeditionScreenManager.Instance.SelectedShip = this;

                    ExpeditionScreenManager.Instance.ShowInfo(shipTemp);

                    if (IsAvailable)
                    {
                         BG.color = selected_color;
                    }
                    else
                    {
                         
                         // A selected unavailable tile shows its icon and rank badge at full
                         // opacity so they can be read; Unselect dims them again.
                         if (availableStatus == ShipAvailableStatus.NO_RANK_REACHED 
                         || availableStatus == ShipAvailableStatus.NO_RANK_NO_CREDITS)
                         {
                              NeededRankImage.color = usual_content_color;
                         }
                         BG.color = unavailable_selected_color;
                         Content.color = usual_content_color;
                    }

                    selected = true;
               }
          }
     }

     /// <summary>
     /// Right-click path, reached only for available tiles: it hides the info, clears any
     /// selection, then buys if money covers Cost, without checking any hangar slot.
     /// </summary>
     void DoubleClick() {
          if (!InDrag)
          {
               ExpeditionScreenManager.Instance.HideInfo();

               if (ExpeditionScreenManager.Instance.SelectedShip != null)
               {
                    if (ExpeditionScreenManager.Instance.SelectedShip.GetType() == typeof(ExpeditionShipForSaleAdapter))
                    {
                         (ExpeditionScreenManager.Instance.SelectedShip as ExpeditionShipForSaleAdapter).Unselect();
                    }
                    if (ExpeditionScreenManager.Instance.SelectedShip.GetType() == typeof(ExpeditionHangarShipAdapter))
                    {
                         (ExpeditionScreenManager.Instance.SelectedShip as ExpeditionHangarShipAdapter).Unselect();
                    }

                    ExpeditionScreenManager.Instance.SelectedShip = null;
               }

               if (ExpeditionMode.Instance.CurrentMoney >= shipTemp.Cost)
               {
                    ExpeditionScreenManager.Instance.BuyShip(shipTemp);
               }
          }
     }

     /// <summary>
     /// Restores the unselected look for the current status; for rank statuses the badge goes back
     /// to the dimmed tint.
     /// </summary>
     public void Unselect() {
          if (IsAvailable)
          {
               BG.color = usual_color;
          }
          else
          {
               if (availableStatus == ShipAvailableStatus.NO_RANK_REACHED 
               || availableStatus == ShipAvailableStatus.NO_RANK_NO_CREDITS)
               {
                    NeededRankImage.color = unavailable_content_color;
               }
               BG.color = unavailable_color;
               Content.color = unavailable_content_color;
          }

          selected = false;
     }


     /// <summary>
     /// Hides the popup and, if the tile isn't selected, reverts the hover colour; during a drag
     /// only mouseOver changes.
     /// </summary>
     public void MouseLeave() {
          mouseOver = false;

          if (!InDrag)
          {
               AbilPopupManager.Instance.Hide();
               if (IsAvailable)
               {
                    if (!selected)
                    BG.color = usual_color;
               }
               else  
               {
                    if (!selected)
                    BG.color = unavailable_color;
               }
          }
     }

     /// <summary>
     /// The wheel scrolls the sale list while hovered; an axis value of 0.1 at 60 fps (deltaTime
     /// about 0.0167) adds about 0.1 to the scrollbar value.
     /// </summary>
     void Update() {
          if (mouseOver && bar != null)
          {
               bar.value += Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 60f;
          }
     }

     /// <summary>
     /// Only AVAILABLE counts; every other status blocks dragging and right-click buying.
     /// </summary>
     public bool IsAvailable {
          get {
               return availableStatus == ShipAvailableStatus.AVAILABLE;
          }
     }

     public int NeededRank {
          get {
               return shipTemp.Rank.ID;
          }
     }

     /// <summary>
     /// Expects a PointerEventData. The left button selects, the right button buys through
     /// DoubleClick if available, and other buttons are ignored.
     /// </summary>
     public void Click(BaseEventData e) {

          PointerEventData ptd = e as PointerEventData;
          
          if (ptd.button == PointerEventData.InputButton.Left) {
               SingleClick();
          }
          else if (ptd.button == PointerEventData.InputButton.Right) 
          {
               if (IsAvailable)
                     DoubleClick();
          }
     }
}
