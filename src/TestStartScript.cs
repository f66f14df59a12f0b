/*
 * Attaches a MonoBehaviour whose Start runs once and takes no action.
 */
using UnityEngine;

public class TestStartScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

}
