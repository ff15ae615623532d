/*
 * Routes Unity UI event-system callbacks on a GameObject to public delegate fields, so handlers
 * can be attached from code. Get and SetInteractable each find or add one listener component on an
 * object. SetInteractable also updates that object's Selectable and the private interactive flag.
 * Every event override below checks that flag before invoking its delegate. The enable, disable
 * and destroy callbacks forward to their delegates without that check.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EventTriggerListener : EventTrigger
{
	public delegate void VoidBaseDelegate(BaseEventData eventData);

    public delegate void VoidPointerDelegate(UnityEngine.EventSystems.PointerEventData eventData);

    public delegate void VoidAxisDelegate(AxisEventData eventData);

    public delegate void VoidMonoDelegate();

    public delegate void BoolDelegate(bool value);

	/// <summary>
	/// The delegates are plain public fields, so assigning with = replaces any earlier handler
	/// while += chains several; a null field means the event is ignored.
	/// </summary>
	public VoidPointerDelegate onBeginDrag;
	public VoidPointerDelegate onDrag;
	public VoidPointerDelegate onDrop;
	public VoidPointerDelegate onEndDrag;
	public VoidPointerDelegate onInitializePotentialDrag;
	public VoidPointerDelegate onPointerClick;
	public VoidPointerDelegate onPointerDown;
	public VoidPointerDelegate onPointerEnter;
	public VoidPointerDelegate onPointerEnterPressed;
	public VoidPointerDelegate onPointerExit;
	public VoidPointerDelegate onPointerExitPressed;
	public VoidPointerDelegate onPointerUp;
	public VoidPointerDelegate onScroll;

	public VoidBaseDelegate onCancel;
	public VoidBaseDelegate onDeselect;
	public VoidBaseDelegate onSelect;
	public VoidBaseDelegate onSubmit;
	public VoidBaseDelegate onUpdateSelect;

	public VoidAxisDelegate onMove;

	public VoidMonoDelegate onEnable;
	public VoidMonoDelegate onDisable;
	public VoidMonoDelegate onDestroy;

	public BoolDelegate onInteractiveChanged;

	/// <summary>
	/// Starts true and changes only in SetInteractable; while false, every EventTrigger override
	/// below returns before calling its delegate.
	/// </summary>
	private bool _IsInteractive = true;

	/// <summary>
	/// Returns the listener already on the object or adds one, so repeated calls share one instance
	/// and the handlers assigned to it.
	/// </summary>
	public static EventTriggerListener Get( GameObject go )
	{
		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null)
		{
			listener = go.AddComponent<EventTriggerListener>();
		}
		return listener;
	}

	/// <summary>
	/// type selects which component to update, e.g. typeof(Button); if the object has no component
	/// of that type, or that component is not a Selectable, nothing changes and no listener is
	/// added.
	/// </summary>
	public static void SetInteractable( GameObject go, Type type, bool interactable )
	{
		Selectable selectable = go.GetComponent(type) as Selectable;
		if (selectable == null) { return; }

		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null)
		{
			listener = go.AddComponent<EventTriggerListener>();
		}

		// Runs only when the object is currently selected and has a pressed-exit handler; the
		// deactivate and reactivate cycle also fires this listener's onDisable and onEnable
		// delegates, and the handler then gets a fresh event with no pointer data.
		if (EventSystem.current.currentSelectedGameObject == go && listener.onPointerExitPressed != null)
		{
			go.SetActive(false);
			go.SetActive(true);
			listener.onPointerExitPressed(new PointerEventData(EventSystem.current));
		}

		Graphic targetGraphic = selectable.targetGraphic;
		// With raycastTarget off, the graphic is no longer hit by UI raycasts, so pointer events
		// stop reaching it.
		if (targetGraphic != null) { targetGraphic.raycastTarget = interactable; }

		selectable.interactable = interactable;

		// onInteractiveChanged fires only on a real transition, e.g. calling twice with false
		// notifies once.
		bool changed = (listener._IsInteractive != interactable);
		listener._IsInteractive = interactable;
		if (changed && listener.onInteractiveChanged != null) { listener.onInteractiveChanged(interactable); }
	}

	/// <summary>
	/// Sends a pointer-up through the event system to the object's IPointerUpHandler components; on
	/// this listener it lands in OnPointerUp, so it is still dropped while non-interactive.
	/// </summary>
	public static void InvokePointerUpEvent( GameObject go, PointerEventData eventData )
	{
		ExecuteEvents.Execute(go, eventData, ExecuteEvents.pointerUpHandler);
	}

    #region EventTrigger Overrides
    /// <summary>
    /// None of the overrides call the base EventTrigger methods, so entries set in the inherited
    /// triggers list are not run.
    /// </summary>
    public override void OnBeginDrag(PointerEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        if (this.onBeginDrag != null) { this.onBeginDrag(eventData); }
    }

    public override void OnDrag(PointerEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        if (this.onDrag != null) { this.onDrag(eventData); }
    }

    public override void OnDrop(PointerEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        if (this.onDrop != null) { this.onDrop(eventData); }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        if (this.onEndDrag != null) { this.onEndDrag(eventData); }
    }

    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        if (this.onInitializePotentialDrag != null) { this.onInitializePotentialDrag(eventData); }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        if (this.onPointerClick != null) { this.onPointerClick(eventData); }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        if (this.onPointerDown != null) { this.onPointerDown(eventData); }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        // pointerPress equals this object when the press began here and is still held, e.g.
        // dragging off a button and back on; that case goes to onPointerEnterPressed instead of
        // onPointerEnter.
        if (eventData.pointerPress == this.gameObject)
        {
            if (this.onPointerEnterPressed != null) { this.onPointerEnterPressed(eventData); }
        }
        else if (this.onPointerEnter != null) { this.onPointerEnter(eventData); }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        // Same split as OnPointerEnter: leaving while still holding a press that began here goes
        // only to the pressed handler.
        if (eventData.pointerPress == this.gameObject)
        {
            if (this.onPointerExitPressed != null)
            {
                //Remove the pressed state
                this.gameObject.SetActive(false);
                // Reactivating runs OnDisable then OnEnable, so onDisable and onEnable fire before
                // onPointerExitPressed.
                this.gameObject.SetActive(true);

                this.onPointerExitPressed(eventData);
            }
        }
        else if (this.onPointerExit != null) { this.onPointerExit(eventData); }
    }
    
    public override void OnPointerUp(PointerEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        if (this.onPointerUp != null) { this.onPointerUp(eventData); }
    }

    public override void OnScroll(PointerEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        if (this.onScroll != null) { this.onScroll(eventData); }
    }
    
    public override void OnCancel(BaseEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        if (this.onCancel != null) { this.onCancel(eventData); }
    }

    public override void OnDeselect(BaseEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        if (this.onDeselect != null) { this.onDeselect(eventData); }
    }

    public override void OnSelect(BaseEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        if (this.onSelect != null) { this.onSelect(eventData); }
    }

    public override void OnSubmit(BaseEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        if (this.onSubmit != null) { this.onSubmit(eventData); }
    }

    public override void OnUpdateSelected(BaseEventData eventData)
    {
		if (this._IsInteractive == false) { return; }
        if (this.onUpdateSelect != null) { this.onUpdateSelect(eventData); }
    }

    public override void OnMove( AxisEventData eventData )
    {
		if (this._IsInteractive == false) { return; }
		if ( this.onMove != null ) { this.onMove( eventData ); }
    }
    #endregion

	/// <summary>
	/// The lifecycle forwards skip the interactive check, so they fire even while the object is
	/// non-interactive.
	/// </summary>
	private void OnEnable()
	{
		if ( this.onEnable != null ) { this.onEnable(); }
	}

	private void OnDisable()
	{
		if ( this.onDisable != null ) { this.onDisable(); }
	}

	private void OnDestroy()
	{
		if ( this.onDestroy != null ) { this.onDestroy(); }
	}
}
