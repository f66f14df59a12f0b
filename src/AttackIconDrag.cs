using UnityEngine;
using UnityEngine.EventSystems;

// On a friendly ship's attack_icon: dragging it plans the ship's next turn to end under the pointer, within the
// ship's reach (setTrajectory). While the drag lasts the ship is States.currentDragIcon, so the ability keys act on it.
public class AttackIconDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	private FriendlySpaceship ship;

	public void OnBeginDrag(PointerEventData eventData)
	{
		ship = transform.parent.GetComponent<FriendlySpaceship>();
		if (!States.WorldRunning && !States.prewarpInWork && ship.isAlive())
			States.currentDragIcon = ship;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (States.currentDragIcon == ship)
			ship.setTrajectory(Camera.main.ScreenToWorldPoint(eventData.position));
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (States.currentDragIcon != ship)
			return;
		States.currentDragIcon = null;
		if (States.inTutorial && States.tutorialStep == 2) TutorialController.getInstance().activateNextButtonStep2();
		else if (States.inTutorial && States.tutorialStep == 3) TutorialController.getInstance().switchToStep4();
	}
}
