/*
 * Empty MonoBehaviour component with no fields or behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpeditionWarpInPanelHandler : MonoBehaviour
{
}
