/*
 * Turns a Text label into a click-to-edit ship name field backed by a TouchScreenKeyboard. A left
 * click on the label starts editing and fires onBecomeEditable. A click elsewhere, or the keyboard
 * reporting done, ends editing: the typed name is checked, then either applied or replaced by the
 * previous text, and onEndInput fires with the result. Pointer-over state comes from an
 * EventTrigger added in Start, and while editing, Update blinks a caret image that is a child of
 * the label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ExpeditionShipNameInputField : MonoBehaviour {

    public float CaretSpeedInSec = 1.0f;

    /// <summary>
    /// UnityEvent types that pass the name string and can be set up in the Inspector.
    /// </summary>
    [System.Serializable]
    public class EndOfInputEvent : UnityEvent<string> { }
    [System.Serializable]
    public class OnBecomeEditableEvent : UnityEvent<string> { }

    public Text main_txt;



    RectTransform rect_transform;

    EventTrigger trigger;

    Color CaretColor;
    Color CaretTransparentColor;

    Color CaretOutlineColor;
    Color CaretOutlineColorTransparent;

    Image caret_img;

    Outline caret_outline;

    RectTransform caret_rt;

    bool mouseOver = false;

    /// <summary>
    /// Accepted names must be shorter than this; with 10, up to 9 characters pass.
    /// </summary>
    public int MaxLength = 10;
    float backspaceTimer = 0f;


    TouchScreenKeyboard keyboard;

    bool editable = false;

    /// <summary>
    /// Text restored when an edit is cancelled or rejected; it is refreshed when editing starts and
    /// by the FieldText setter.
    /// </summary>
    string originalText;

    // Use this for initialization
    void Start ()
     {
        rect_transform = main_txt.gameObject.GetComponent<RectTransform>();

        // The trigger, added at runtime and hidden from the Inspector, keeps mouseOver up to date
        // through pointer enter and exit.
        trigger = this.gameObject.AddComponent<EventTrigger>();
        trigger.hideFlags = HideFlags.HideInInspector;
        var enterEntry = new EventTrigger.Entry();
        enterEntry.eventID = EventTriggerType.PointerEnter;
        enterEntry.callback.AddListener((eventData) => { OnPointerEnter(eventData); });
        trigger.triggers.Add(enterEntry);
        var exitEntry = new EventTrigger.Entry();
        exitEntry.eventID = EventTriggerType.PointerExit;
        exitEntry.callback.AddListener((eventData) => { OnPointerExit(eventData); });
        trigger.triggers.Add(exitEntry);

        originalText = main_txt.text;



        
        // The caret Image is found among the label's children and must have an Outline; both start
        // fully transparent and Update fades them.
        caret_img = main_txt.gameObject.GetComponentInChildren<Image>();
        caret_outline = caret_img.gameObject.GetComponent<Outline>();

        CaretColor = caret_img.color;
        CaretTransparentColor = new Color(CaretColor.r, CaretColor.g, CaretColor.b, 0);
        
        CaretOutlineColor = caret_outline.effectColor;
        CaretOutlineColorTransparent = new Color(CaretOutlineColor.r, CaretOutlineColor.g, CaretOutlineColor.b, 0);

        caret_img.color = CaretTransparentColor;
        caret_outline.effectColor = CaretOutlineColorTransparent;

           // The RectTransform of the label's first child, used to place the caret.
           caret_rt = main_txt.gameObject.transform.GetChild(0).GetComponent<RectTransform>();
     }

     public string FieldText {
          get {
               return main_txt.text;
          }
          set {
               // Also becomes the revert text, so a rejected edit falls back to the name assigned
               // here.
               main_txt.text = value;
               originalText = value;
          }
     }


     void OnPointerEnter(BaseEventData eventData)
     {
          mouseOver = true;
     }

     void OnPointerExit(BaseEventData eventData)
     {
          mouseOver = false;
     }

     [SerializeField]
     public EndOfInputEvent onEndInput = new EndOfInputEvent();

     [SerializeField]
     public EndOfInputEvent onBecomeEditable = new EndOfInputEvent();

     void OnBecomeEditable()
     {
          originalText = main_txt.text;
          editable = true;
          keyboard = new TouchScreenKeyboard(originalText, TouchScreenKeyboardType.ASCIICapable, false, false, false, false, "Ship name");
          onBecomeEditable.Invoke(originalText);
     }

     void EndOfInput()
     {
          // The trimmed text is accepted only if not cancelled, not equal to any fleet ship name,
          // non-empty, made only of letters, digits, underscore and space, and shorter than
          // MaxLength. "  Nova 2 " becomes "Nova 2", while "Nova-2" is rejected.
          if (!keyboard.wasCanceled && UniqueNameFilter(keyboard.text.Trim()) && keyboard.text.Trim().Length > 0 && CharacterFilter(keyboard.text.Trim()) && keyboard.text.Trim().Length < MaxLength)
               main_txt.text = keyboard.text.Trim();
          else 
               main_txt.text = originalText;


          editable = false;

          main_txt.text = main_txt.text.Trim();

          onEndInput.Invoke(main_txt.text.Trim());
     }

     private bool UniqueNameFilter(string s_name) {
          // The comparison is exact and case-sensitive, so "nova" passes when "Nova" exists, and
          // any name already in the fleet is rejected.
          foreach (var item in ExpeditionMode.Instance.PlayersFleetList)
          {
               if (item.ShipName == s_name)
                    return false;
          }
          return true;
     }

     float caret_color_t = 1;

     // Update is called once per frame
     void Update ()
     { 
          // A left click outside the field while editing commits the edit; a click on the field
          // while idle starts editing.
          if (Input.GetMouseButtonDown(0))
          {
               if (editable && !mouseOver)
               {
                    EndOfInput();
               }
               else 
               if (!editable && mouseOver)
               {
                    OnBecomeEditable();
               }
          }

          if (editable && keyboard.done)
          {
               EndOfInput();
          }



          if (editable)
          {
               // caret_color_t falls from 1 to 0 over 1/CaretSpeedInSec seconds, then jumps back
               // to 1. The Lerp below gives transparent at 1 and full colour at 0, so the caret
               // fades in and then snaps off, once per second at speed 1. While not editing it
               // stays at 1, which hides the caret.
               caret_color_t -= Time.deltaTime * CaretSpeedInSec;
               if (caret_color_t < 0)
               caret_color_t = 1f;



               // Countdown clamped at zero; FilterBackspace allows a backspace only once it
               // reaches zero.
               if (backspaceTimer > 0)
               {
                    backspaceTimer -= Time.deltaTime;

                    if (backspaceTimer < 0)
                    backspaceTimer = 0f;
               }
          }
          else
          {
               caret_color_t = 1f;
          }



          // With text, the caret sits 3 units right of its anchor; with empty text, it moves left
          // by the label's width.
          if (main_txt.text.Length > 0)
          {
               caret_rt.anchoredPosition = new Vector3(3f, caret_rt.anchoredPosition.y);
          }
          else 
          {
               caret_rt.anchoredPosition = new Vector3(-rect_transform.rect.width + 3f, caret_rt.anchoredPosition.y);
          }
          caret_img.color = Color.Lerp(CaretColor, CaretTransparentColor, caret_color_t);
          caret_outline.effectColor = Color.Lerp(CaretOutlineColor, CaretOutlineColorTransparent, caret_color_t);
     }

     string t = "";

     private bool CharacterFilter(string code) {
          if (code == null)
          return false;

          if (code.Length == 0)
          return false;
          
          // The pattern uses * and so would match an empty string; the checks above are what
          // reject one.
          return System.Text.RegularExpressions.Regex.IsMatch(code, @"^[a-zA-Z0-9_ ]*$");
     }

     private bool LengthFilter() {
          return (main_txt.text.Length < MaxLength);
     }

     private bool FilterBackspace() {
          return (main_txt.text.Length > 0 && backspaceTimer == 0f);
     }
}
