/*
 * Button subclass that keeps the standard UI button behavior and also forwards pointer events to
 * UserInputManager's static triggers. Each override calls its base method first, then reports: a
 * click as button-up, a press with the pointer id, an enter as a hover for a matching touch, and
 * an exit without any id.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyButton : Button {

    /// <summary>
    /// The base call has already run the button's onClick listeners by the time the button-up event
    /// is sent.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        Debug.Log(this.gameObject);
        UserInputManager.TriggerButtonUpEvent(this.gameObject);

    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        UserInputManager.TriggerButtonDownEvent(this.gameObject, eventData.pointerId);

    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        
        // The touch is the one whose finger id is the pointerId; with none, no hover event is sent.
        if(Input.touchCount > 0)
        try
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.GetTouch(i);
                if (t.fingerId != eventData.pointerId) continue;
                Debug.Log(eventData.pointerId + " " + t.fingerId);
                UserInputManager.TriggerButtonHoverEvent(this.gameObject, t.fingerId);
            }
        }
        catch { }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        UserInputManager.TriggerButtonHoverExitEvent(this.gameObject);
    }
}
