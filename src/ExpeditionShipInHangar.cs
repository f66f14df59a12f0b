/*
 * Shows one ship in the hangar list as a selectable tile, tinted by a plain available flag that is
 * set from outside through IsAvailable. On hover it shows the ship name, class and fleet point
 * cost, or a fleet-points-limit message when unavailable, and the mouse wheel scrolls the warp-in
 * list. Left-click selection goes through the manager's SelectedShipW, separate from the
 * SelectedShip used by sale tiles, so selecting here leaves sale-tile selection alone.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ExpeditionShipInHangar : MonoBehaviour
{
     static Color32 highlighted_color = new Color32(0, 202, 255, 70);
     static Color32 usual_color = new Color32(0, 0, 0, 96);
     static Color32 selected_color = new Color32(0, 202, 255, 145);

     static Color32 unavailable_color = new Color32(255, 0, 0, 130);
     static Color32 unavailable_content_color = new Color32(255, 255, 255, 90);

     static Color32 usual_content_color = new Color32(255, 255, 255, 255);

     static Color32 unavailable_selected_color = new Color32(255, 0, 0, 202);

     static Color32 unavailable_highlight_color = new Color32(255, 0, 0, 163);

     /// <summary>
     /// Warp-in list scrollbar, fetched in Start.
     /// </summary>
     Scrollbar bar;

     public Image Content;
     public Image BG;

     /// <summary>
     /// Starts as true; every colour choice branches on it through IsAvailable.
     /// </summary>
     bool available = true;

     void Start () {
          bar = ExpeditionScreenManager.Instance.BarForWarpIn;
     }




     private ExpeditionStorage.ExpeditionShip shipTemp = null;
     public ExpeditionStorage.ExpeditionShip ShipTemp {
          get {
               return shipTemp;
          }

          set {
               shipTemp = value;
               if (shipTemp != null)
               {
                    Content.overrideSprite = shipTemp.Icon;
               }
          }
     }


     bool mouseOver = false;

     bool selected = false;

     public void MouseEnter() {
          mouseOver = true;
          
          if (IsAvailable)
          {
               // Reads shipTemp.Template without a null check, so ShipTemp must be set before the
               // pointer enters.
               AbilPopupManager.Instance.Show(shipTemp.ShipName, "Class: " + shipTemp.Template.classname + "\nFleet points cost: " + shipTemp.Template.campaignCost, 0, 0);
               if (!selected)
               {
                    BG.color = highlighted_color;
               }
          }
          else  
          {
               AbilPopupManager.Instance.Show("<color=red>Unavailable</color>", "Fleet points limit reached", 0, 0);
               if (!selected)
               {
                    BG.color = unavailable_highlight_color;
               }
          }
     }

     /// <summary>
     /// Keeps the selected tint when availability changes; a selected tile that becomes unavailable
     /// gets unavailable_selected_color and a full-opacity icon.
     /// </summary>
     private void AvailabilityChanged() {
          if (IsAvailable)
          {
               BG.color = selected ? selected_color : usual_color;
               Content.color = usual_content_color;
          }
          else
          {
               BG.color = selected ? unavailable_selected_color : unavailable_color;
               Content.color = selected ? usual_content_color : unavailable_content_color;
          }
     }

     void SingleClick() {
          // Clicking the tile that is already selected does nothing. Otherwise a previous
          // selection is unselected only if it is exactly this type, and then the manager's slot
          // is set to this tile.
          if (ExpeditionScreenManager.Instance.SelectedShipW != this)
          {
               if (ExpeditionScreenManager.Instance.SelectedShipW != null)
               {
                    if (ExpeditionScreenManager.Instance.SelectedShipW.GetType() == typeof(ExpeditionShipInHangar))
                    {
                         (ExpeditionScreenManager.Instance.SelectedShipW as ExpeditionShipInHangar).Unselect();
                    }

                    ExpeditionScreenManager.Instance.SelectedShipW = null;
               }
               
               ExpeditionScreenManager.Instance.SelectedShipW = this;

               if (IsAvailable)
               {
                    BG.color = selected_color;
               }
               else 
               {
                    // A selected unavailable tile shows its icon at full opacity; Unselect dims it
                    // again.
                    BG.color = unavailable_selected_color;
                    Content.color = usual_content_color;
               }

               selected = true;
          }
     }


     void DoubleClick() {     }


     public void Unselect() {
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
     /// The popup hides on every leave; the background reverts only when the tile isn't selected.
     /// </summary>
     public void MouseLeave() {
          mouseOver = false;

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

     /// <summary>
     /// Same wheel scrolling as the sale tiles, scaled by deltaTime times 60.
     /// </summary>
     void Update() {
          if (mouseOver && bar != null)
          {
               bar.value += Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 60f;
          }
     }

     public bool IsAvailable {
          get {
               return available;
          }

          // Recolours at once, even when the value doesn't change.
          set {
               available = value;
               AvailabilityChanged();
          }
     }


     /// <summary>
     /// The left button selects; the right button goes to DoubleClick only when available.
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
