using UnityEngine;

// A rocket, torpedo, zond, gas cloud or mine in flight.
public class MissleBehaviour : MonoBehaviour
{
	public GameObject owner;

	public void Boom() { throw new System.NotImplementedException("Battle: prewarp, turns, ships, guns, missiles, end of battle"); }
}
