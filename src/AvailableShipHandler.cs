/*
 * Runs one entry in a list of ships that can join a fleet, handling hover tints, click selection
 * and drag-and-drop onto fleet slots. A drag makes a clone under the Canvas that follows the
 * pointer while the original stays in the list. The clone ignores raycasts so the slot beneath it
 * can be found, and the static HoverSlot decides at drag end whether FleetManager.AddShip is
 * called. Selection is shared through FleetManager.Instance.SelectedShip, which may hold this type
 * or ShipSlotHandler, and the back and content colors show availability and selection together.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AvailableShipHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public Image back_img;
	public Image content_img;

	private int shipID;
	public int ShipID
	{
		get { return shipID;
		}
		set
		{
			shipID = value;
			// Setting the property also refreshes the cached template that ShipCost reads; writing
			// shipID directly skips that lookup.
			plane_temp = Templates.getInstance().getPlaneTemplate(shipID);
		}
	}

	private Templates.PlaneTemplate plane_temp;

	private static Color32 highlighted_color = new Color32(0, 202, 255, 70);
	private static Color32 usual_color = new Color32(0, 0, 0, 96);
	private static Color32 selected_color = new Color32(0, 202, 255, 145);

	private static Color32 unavailable_color = new Color32(255, 0, 0, 130);
	private static Color32 unavailable_content_color = new Color32(255, 255, 255, 90);
	private static Color32 usual_content_color = new Color32(255, 255, 255, 255);
	private static Color32 unavailable_selected_color = new Color32(255, 0, 0, 202);
	private static Color32 unavailable_highlight_color = new Color32(255, 0, 0, 163);


	private RectTransform this_rt;
	private Transform canvas_parent, this_parent;
	private const float DOUBLE_CLICK_TIMEOUT = 0.2f;

	/// <summary>
	/// Static, so a single drag is tracked across every entry, and MouseEnter tinting is suppressed
	/// on all entries while it is true.
	/// </summary>
	public static bool InDrag = false;
	private GameObject _dragging_go = null;
	private AvailableShipHandler _dragging_adapter;
	private Vector2 drag_offset;
	/// <summary>
	/// Static slot under the pointer during a drag; it is cleared at drag start and read at drag
	/// end.
	/// </summary>
	public static ShipSlotHandler HoverSlot = null;
	private bool UnderMouse;

	private void Start()
	{
		this_parent = this.transform.parent;
		canvas_parent = GameObject.Find("Canvas").transform;
		this_rt = this.transform as RectTransform;
	}

	public void TurnRaycast(bool f)
	{
		back_img.raycastTarget = f;
		content_img.raycastTarget = f;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		// An unavailable entry cannot be dragged, and because InDrag then stays false, OnDrag and
		// OnEndDrag ignore the gesture as well.
		if (!IsAvailable) return;

		_dragging_go = Instantiate(gameObject);
		// From here on this_rt points at the clone, so OnDrag moves the clone and not this entry.
		this_rt = _dragging_go.transform as RectTransform;
		// The position is set before reparenting, and SetParent keeps world position by default,
		// so the clone starts exactly over the original.
		this_rt.position = (this.transform as RectTransform).position;
		_dragging_go.transform.SetParent(canvas_parent);
		_dragging_go.transform.SetAsLastSibling();

		(_dragging_go.transform as RectTransform).localScale = new Vector3(1f, 1f, 1f);

		HoverSlot = null;

		// Keeps the grab point under the pointer: grabbing an entry at (100, 40) at (110, 50)
		// gives an offset of (10, 10), so a pointer at (300, 200) places the clone at (290, 190).
		drag_offset = eventData.position - new Vector2(this_rt.position.x, this_rt.position.y);
		_dragging_adapter = _dragging_go.GetComponent<AvailableShipHandler>();
		// Private fields and the override sprite are not part of Unity's serialized clone state,
		// so they are copied over by hand.
		_dragging_adapter.shipID = shipID;
		_dragging_adapter.content_img.overrideSprite = content_img.overrideSprite;
		// The clone stops catching raycasts so it does not block the pointer from reaching the
		// slots beneath it.
		_dragging_adapter.TurnRaycast(false);
		if (FleetManager.Instance.SelectedShip != null)
		{
			if (FleetManager.Instance.SelectedShip.GetType() == typeof(AvailableShipHandler))
				(FleetManager.Instance.SelectedShip as AvailableShipHandler).Unselect();
			if (FleetManager.Instance.SelectedShip.GetType() == typeof(ShipSlotHandler))
				(FleetManager.Instance.SelectedShip as ShipSlotHandler).Unselect();
			FleetManager.Instance.SelectedShip = null;
		}

		Unselect();

		AbilPopupManager.Instance.Hide();
		FleetManager.Instance.HideInfo();

		InDrag = true;
	}


	public void OnDrag(PointerEventData eventData)
	{
		if (InDrag)
		{
			// When a MainMenuStarter instance exists, the clone follows the mouse converted to
			// world space at z 0, and drag_offset is ignored.
			if (MainMenuStarter.getInstance() != null)
			{
				this_rt.position = new Vector3(
					Camera.main.ScreenToWorldPoint(Input.mousePosition).x,
					Camera.main.ScreenToWorldPoint(Input.mousePosition).y,
					0f
				);
				return;
			}


			this_rt.position = (eventData.position - drag_offset);
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (InDrag)
		{
			// A drop outside any slot adds nothing, though the clone is still destroyed below. An
			// occupied slot is emptied first, after the selection is cleared, so the dragged ship
			// replaces its occupant.
			if (HoverSlot != null)
			{
				if (HoverSlot.IsFree)
				{
					FleetManager.Instance.AddShip(shipID, HoverSlot);
				}
				else
				{
					FleetManager.Instance.HideInfo();
					if (FleetManager.Instance.SelectedShip != null)
					{
						if (FleetManager.Instance.SelectedShip.GetType() == typeof(AvailableShipHandler))
							(FleetManager.Instance.SelectedShip as AvailableShipHandler).Unselect();
						if (FleetManager.Instance.SelectedShip.GetType() == typeof(ShipSlotHandler))
							(FleetManager.Instance.SelectedShip as ShipSlotHandler).Unselect();
						FleetManager.Instance.SelectedShip = null;
					}

					HoverSlot.Free();
					FleetManager.Instance.AddShip(shipID, HoverSlot);
				}
			}

			TurnRaycast(true);
			_dragging_adapter.TurnRaycast(true);
			Destroy(_dragging_go);
			InDrag = false;
		}
	}

	public void MouseEnter()
	{
		UnderMouse = true;
		if (!InDrag)
		{
			if (available)
			{
				if (!selected)
					back_img.color = highlighted_color;
			}
			else
			{
				if (!selected)
					back_img.color = unavailable_highlight_color;
			}
		}
	}


	public int ShipCost
	{
		get
		{
			if (plane_temp == null)
				return 0;
			return plane_temp.campaignCost;
		}
	}

	public void MouseLeave()
	{
		UnderMouse = false;
		if (available)
		{
			if (!selected)
				back_img.color = usual_color;
		}
		else
		{
			if (!selected)
				back_img.color = unavailable_color;
		}
	}

	public bool IsAvailable
	{
		get { return available; }
	}

	bool available = true;

	public void SetAvailable(bool f)
	{
		available = f;
		AvailabilityChanged();
	}

	private void AvailabilityChanged()
	{
		if (available)
		{
			back_img.color = usual_color;
			content_img.color = usual_content_color;
		}
		else
		{
			back_img.color = unavailable_color;
			content_img.color = unavailable_content_color;
		}
	}

	void SingleClick()
	{
		if (!InDrag)
		{
			// Clicking the entry that is already selected does nothing. Otherwise the previous
			// selection is unselected by its exact runtime type, and this entry takes over and
			// shows its info.
			if (FleetManager.Instance.SelectedShip != this)
			{
				if (FleetManager.Instance.SelectedShip != null)
				{
					if (FleetManager.Instance.SelectedShip.GetType() == typeof(AvailableShipHandler))
						(FleetManager.Instance.SelectedShip as AvailableShipHandler).Unselect();
					if (FleetManager.Instance.SelectedShip.GetType() == typeof(ShipSlotHandler))
						(FleetManager.Instance.SelectedShip as ShipSlotHandler).Unselect();
					FleetManager.Instance.SelectedShip = null;
				}

				FleetManager.Instance.SelectedShip = this;
				FleetManager.Instance.ShowInfo(ShipID);
				if (available)
				{
					back_img.color = selected_color;
				}
				else
				{
					back_img.color = unavailable_selected_color;
					content_img.color = usual_content_color;
				}

				selected = true;
			}
		}
	}

	void DoubleClick()
	{
		if (!InDrag)
		{
			FleetManager.Instance.AddShip(shipID);
		}
	}


	private bool selected = false;

	public void Unselect()
	{
		if (available)
		{
			back_img.color = usual_color;
		}
		else
		{
			back_img.color = unavailable_color;
			content_img.color = unavailable_content_color;
		}

		selected = false;
	}

	bool clicked = false;
	float clickedTimeout = 0f;
	bool doubleClicked = false;

	private void Update()
	{
		// Scrolling over an entry moves the list bar; the delta is scaled by Time.deltaTime * 60,
		// so a wheel axis of 0.1 at 60 fps adds 0.1.
		if (UnderMouse)
		{
			FleetManager.Instance.AvailableBar.value +=
				Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 60f;
		}

		if (clicked)
		{
			// Counts clickedTimeout down, clamping it at zero, and when it reaches zero fires
			// SingleClick unless doubleClicked is set.
			if (clickedTimeout > 0f)
			{
				clickedTimeout -= Time.deltaTime;
				if (clickedTimeout < 0f)
					clickedTimeout = 0f;

				if (clickedTimeout == 0f)
				{
					clicked = false;
					if (!doubleClicked)
						SingleClick();
				}
			}
		}
	}

	public void Click(BaseEventData e)
	{
		// The left button selects the entry; the right button adds the ship to the fleet directly,
		// but only if it is available.
		var b = e as PointerEventData;
		if (b.button == PointerEventData.InputButton.Left)
		{
			SingleClick();
		}
		else if (b.button == PointerEventData.InputButton.Right)
		{
			if (available)
				DoubleClick();
		}
	}
}
