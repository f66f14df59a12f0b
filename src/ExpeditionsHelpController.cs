/*
 * Singleton that shows a help panel scrolled to the top, or hides it; Instance is set in Start and
 * null after destruction.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpeditionsHelpController : MonoBehaviour {

     public GameObject Panel;

     public Scrollbar Bar;

     static ExpeditionsHelpController instance = null;
     public static ExpeditionsHelpController Instance
     {
          get { return instance; }
     }

     // Use this for initialization
     void Start () {
          instance = this;
     }

     void OnDestroy()
     {
          instance = null;
     }

     public void Top() {
          // Sets the scrollbar to its maximum value of 1.
          Bar.value = 1;
     }

     public void Show() {
          Panel.SetActive(true);

          Top();
     }

     public void Hide() {
          Panel.SetActive(false);
     }

}
