/*
 * Extension methods that let a GameObject's pointer callbacks be set and cleared through the
 * component returned by EventTriggerListener.Get. Each Set method passes its callback to that
 * component's matching addCallBack method. Each Remove method clears one of two slots per event,
 * such as onClick and onClick2. The order argument picks which slot is cleared first: 0 prefers
 * the second slot and 1 prefers the first, and if the preferred slot is already null the other one
 * is cleared. RemoveListener destroys the whole component instead, and SetOnDeSelectListener
 * writes its slot directly.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Marked for calls from Lua; every method starts by fetching the listener with
/// EventTriggerListener.Get(go) and works on the component it returns.
/// </summary>
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public static class EventListenerWaper
{
    /// <summary>
    /// GameObject.Destroy removes the component at the end of the current frame, so its callbacks
    /// stay in place for the rest of this frame.
    /// </summary>
    public static void RemoveListener(this GameObject go)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        if (null != listener)
        {
            GameObject.Destroy(listener);
        }
    }

    /// <summary>
    /// Calling it without a target stores null in SendEventTarget, so the same call also clears the
    /// target.
    /// </summary>
    public static void SetSendEventTarget(this GameObject go, GameObject target = null)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        listener.SendEventTarget = target;
    }

    /// <summary>
    /// This method does not choose between onClick and onClick2; addCallBack_onClick decides which
    /// slot receives the callback.
    /// </summary>
    public static void SetOnClickListener(this GameObject go, Action<PointerEventData> callBack)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        listener.addCallBack_onClick(callBack);
    }

    /// <summary>
    /// Clears at most one click slot per call. Example with both slots set: order 0 clears
    /// onClick2, and a second order 0 call then clears onClick; order 1 would clear onClick first.
    /// Any order other than 0 or 1 changes nothing.
    /// </summary>
    public static void RemoveOnClickListener(this GameObject go, int order = 0)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        if (order == 0)
        {
            // The null checks make the fallback work: a slot that is already empty is passed over
            // in favour of the other one.
            if (listener.onClick2 != null)
            {
                listener.onClick2 = null;
            }
            else if (listener.onClick != null)
            {
                listener.onClick = null;
            }
        }
        else if (order == 1)
        {
            if (listener.onClick != null)
            {
                listener.onClick = null;
            }
            else if (listener.onClick2 != null)
            {
                listener.onClick2 = null;
            }
        }
    }


    /// <summary>
    /// Same pattern as SetOnClickListener, for pointer-up callbacks through addCallBack_onUp.
    /// </summary>
    public static void setOnUpListener(this GameObject go, Action<PointerEventData> callBack)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        listener.addCallBack_onUp(callBack);
    }

    /// <summary>
    /// Same slot rule as RemoveOnClickListener, applied to onUp and onUp2.
    /// </summary>
    public static void RemoveOnUpListener(this GameObject go, int order = 0)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        if (order == 0)
        {
            if (listener.onUp2 != null)
            {
                listener.onUp2 = null;
            }
            else if (listener.onUp != null)
            {
                listener.onUp = null;
            }
        }
        else if (order == 1)
        {
            if (listener.onUp != null)
            {
                listener.onUp = null;
            }
            else if (listener.onUp2 != null)
            {
                listener.onUp2 = null;
            }
        }
    }


    /// <summary>
    /// Same pattern as SetOnClickListener, for pointer-down callbacks through addCallBack_onDown.
    /// </summary>
    public static void setOnDownListener(this GameObject go, Action<PointerEventData> callBack)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        listener.addCallBack_onDown(callBack);
    }

    /// <summary>
    /// Same slot rule as RemoveOnClickListener, applied to onDown and onDown2.
    /// </summary>
    public static void RemoveOnDownListener(this GameObject go, int order = 0)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        if (order == 0)
        {
            if (listener.onDown2 != null)
            {
                listener.onDown2 = null;
            }
            else if (listener.onDown != null)
            {
                listener.onDown = null;
            }
        }
        else if (order == 1)
        {
            if (listener.onDown != null)
            {
                listener.onDown = null;
            }
            else if (listener.onDown2 != null)
            {
                listener.onDown2 = null;
            }
        }
    }

    /// <summary>
    /// Same pattern as SetOnClickListener, for drag callbacks through addCallBack_onDrag.
    /// </summary>
    public static void setOnDragListener(this GameObject go, Action<PointerEventData> callBack)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        listener.addCallBack_onDrag(callBack);
    }

    /// <summary>
    /// Same slot rule as RemoveOnClickListener, applied to onDrag and onDrag2.
    /// </summary>
    public static void RemoveOnDragListener(this GameObject go, int order = 0)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        if (order == 0)
        {
            if (listener.onDrag2 != null)
            {
                listener.onDrag2 = null;
            }
            else if (listener.onDrag != null)
            {
                listener.onDrag = null;
            }
        }
        else if (order == 1)
        {
            if (listener.onDrag != null)
            {
                listener.onDrag = null;
            }
            else if (listener.onDrag2 != null)
            {
                listener.onDrag2 = null;
            }
        }
    }

    /// <summary>
    /// Same pattern as SetOnClickListener, for pointer-enter callbacks through addCallBack_onEnter.
    /// </summary>
    public static void SetOnEnterListener(this GameObject go, Action<PointerEventData> callBack)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        listener.addCallBack_onEnter(callBack);
    }

    /// <summary>
    /// Same slot rule as RemoveOnClickListener, applied to onEnter and onEnter2.
    /// </summary>
    public static void RemoveOnEnterListener(this GameObject go, int order = 0)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        if (order == 0)
        {
            if (listener.onEnter2 != null)
            {
                listener.onEnter2 = null;
            }
            else if (listener.onEnter != null)
            {
                listener.onEnter = null;
            }
        }
        else if (order == 1)
        {
            if (listener.onEnter != null)
            {
                listener.onEnter = null;
            }
            else if (listener.onEnter2 != null)
            {
                listener.onEnter2 = null;
            }
        }
    }

    /// <summary>
    /// Same pattern as SetOnClickListener, for pointer-exit callbacks through addCallBack_onExit.
    /// </summary>
    public static void SetOnExitListener(this GameObject go, Action<PointerEventData> callBack)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        listener.addCallBack_onExit(callBack);
    }

    /// <summary>
    /// Same slot rule as RemoveOnClickListener, applied to onExit and onExit2.
    /// </summary>
    public static void RemoveOnExitListener(this GameObject go, int order = 0)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        if (order == 0)
        {
            if (listener.onExit2 != null)
            {
                listener.onExit2 = null;
            }
            else if (listener.onExit != null)
            {
                listener.onExit = null;
            }
        }
        else if (order == 1)
        {
            if (listener.onExit != null)
            {
                listener.onExit = null;
            }
            else if (listener.onExit2 != null)
            {
                listener.onExit2 = null;
            }
        }
    }

    /// <summary>
    /// Same pattern as SetOnClickListener, for begin-drag callbacks through
    /// addCallBack_onBeginDrag.
    /// </summary>
    public static void SetOnBeginDragListener(this GameObject go, Action<PointerEventData> callBack)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        listener.addCallBack_onBeginDrag(callBack);
    }

    /// <summary>
    /// Same slot rule as RemoveOnClickListener, applied to onBeginDrag and onBeginDrag2.
    /// </summary>
    public static void RemoveOnBeginDragListener(this GameObject go, int order = 0)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        if (order == 0)
        {
            if (listener.onBeginDrag2 != null)
            {
                listener.onBeginDrag2 = null;
            }
            else if (listener.onBeginDrag != null)
            {
                listener.onBeginDrag = null;
            }
        }
        else if (order == 1)
        {
            if (listener.onBeginDrag != null)
            {
                listener.onBeginDrag = null;
            }
            else if (listener.onBeginDrag2 != null)
            {
                listener.onBeginDrag2 = null;
            }
        }
    }


    /// <summary>
    /// Same pattern as SetOnClickListener, for end-drag callbacks through addCallBack_onEndDrag.
    /// </summary>
    public static void SetOnEndDragListener(this GameObject go, Action<PointerEventData> callBack)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        listener.addCallBack_onEndDrag(callBack);
    }

    /// <summary>
    /// Same slot rule as RemoveOnClickListener, applied to onEndDrag and onEndDrag2.
    /// </summary>
    public static void RemoveOnEndDragListener(this GameObject go, int order = 0)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);

        if (order == 0)
        {
            if (listener.onEndDrag2 != null)
            {
                listener.onEndDrag2 = null;
            }
            else if (listener.onEndDrag != null)
            {
                listener.onEndDrag = null;
            }
        }
        else if (order == 1)
        {
            if (listener.onEndDrag != null)
            {
                listener.onEndDrag = null;
            }
            else if (listener.onEndDrag2 != null)
            {
                listener.onEndDrag2 = null;
            }
        }
    }

    /// <summary>
    /// Unlike the other Set methods, this assigns onDeSelect directly, so it replaces any earlier
    /// deselect callback, and passing null clears it. It takes BaseEventData because deselect is
    /// not a pointer event.
    /// </summary>
    public static void SetOnDeSelectListener(this GameObject go, Action<BaseEventData> callBack)
    {
        EventTriggerListener listener = EventTriggerListener.Get(go);
        listener.onDeSelect = callBack;
    }
}
