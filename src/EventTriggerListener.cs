/*
 * Forwards Unity EventSystem pointer and selection callbacks on a UI object to plain delegate
 * fields, so code hooks a button by assigning a method instead of wiring entries in the
 * EventTrigger inspector. Get returns the listener already on the object or adds one, so repeated
 * calls share one component and a later assignment to a field replaces the earlier handler. Each
 * override first checks the Button on the same GameObject and does nothing while it is not
 * interactable, then calls its delegate with that GameObject when one is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EventTriggerListener : EventTrigger
{
	/// <summary>
	/// Handlers receive the GameObject that raised the event, so one method can serve several
	/// buttons by comparing it against known references.
	/// </summary>
	public delegate void VoidDelegate (GameObject go);
	public VoidDelegate onClick;
	public VoidDelegate onDown;
	public VoidDelegate onEnter;
	public VoidDelegate onExit;
    public VoidDelegate onUp;
	public VoidDelegate onSelect;
	public VoidDelegate onUpdateSelect;

	/// <summary>
	/// A second call on the same object returns the existing component rather than adding another,
	/// so handlers assigned earlier stay in place.
	/// </summary>
	static public EventTriggerListener Get (GameObject go)
	{
		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null)
		{
			listener = go.AddComponent<EventTriggerListener>();
		}
		return listener;
	}

    public override void OnPointerClick(PointerEventData eventData)
    {
        // The Button is looked up on every event, and the same check opens each override below, so
        // a non-interactable button raises none of the delegates.
        if (!GetComponent<Button>().interactable)
        {
            return;
        }

        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (!GetComponent<Button>().interactable)
        {
            return;
        }

        if (onDown != null)
        {
            onDown(gameObject);
        }
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (!GetComponent<Button>().interactable)
        {
            return;
        }

        if (onEnter != null)
        {
            onEnter(gameObject);
        }
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (!GetComponent<Button>().interactable)
        {
            return;
        }

        if (onExit != null)
        {
            onExit(gameObject);
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (!GetComponent<Button>().interactable)
        {
            return;
        }

        if (onUp != null)
        {
            onUp(gameObject);
        }
    }

    public override void OnSelect(BaseEventData eventData)
    {
        if (!GetComponent<Button>().interactable)
        {
            return;
        }

        if (onSelect != null)
        {
            onSelect(gameObject);
        }
    }
    /// <summary>
    /// Unity calls OnUpdateSelected every frame while the object is selected, so onUpdateSelect
    /// fires repeatedly rather than once.
    /// </summary>
    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (!GetComponent<Button>().interactable)
        {
            return;
        }

        if (onUpdateSelect != null)
        {
            onUpdateSelect(gameObject);
        }
    }
}
