/*
 * Sets the assigned scrollbar's value to 1, its upper end, when Handle is called.
 */
using UnityEngine;

using UnityEngine.UI;

public class TopButton : MonoBehaviour {

    public Scrollbar bar;
	public void Handle()
    {
        bar.value = 1;
    }
}
