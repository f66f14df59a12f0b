using UnityEngine;

// Marks a bullet with the ship that fired it, so a kill can be credited.
public class BulletContainer : MonoBehaviour
{
	public GameObject owner;
}
