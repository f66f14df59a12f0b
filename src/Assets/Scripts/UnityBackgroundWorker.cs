/*
 * Declares a MonoBehaviour with no members of its own in Assets.Scripts.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class UnityBackgroundWorker : MonoBehaviour
    {
    }
}
