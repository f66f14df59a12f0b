/*
 * Defines Go and LoadGS as public methods that take no action when called.
 */
using UnityEngine;

public class TestGuiScript : MonoBehaviour
{

    public void Go()
    {
    }


    public void LoadGS()
    {
    }



}
