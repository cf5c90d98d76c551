/*
 * A uGUI EventTrigger that lets code attach up to two plain callbacks per pointer event, with the
 * component found or added through Get. Each pointer handler first runs the base EventTrigger
 * entries. It then calls its callbacks directly or, when SendEventTarget is set, re-sends the
 * event to that object first and calls the callbacks only if that object handled it. Deselect
 * calls its callback without any forwarding, and the other non-pointer overrides only defer to the
 * base. The addCallBack methods fill the first empty slot of each pair.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

public class EventTriggerListener : EventTrigger
{
    /// <summary>
    /// Callbacks come in pairs so two owners can listen to one event; the first slot always runs
    /// before the second, and a null slot is skipped.
    /// </summary>
    public Action<PointerEventData> onClick = null;
    public Action<PointerEventData> onClick2 = null;
    public Action<PointerEventData> onDown = null;
    public Action<PointerEventData> onDown2 = null;
    public Action<PointerEventData> onEnter = null;
    public Action<PointerEventData> onEnter2 = null;
    public Action<PointerEventData> onExit = null;
    public Action<PointerEventData> onExit2 = null; 
    public Action<PointerEventData> onUp = null;
    public Action<PointerEventData> onUp2 = null;
    public Action<PointerEventData> onDrag = null;
    public Action<PointerEventData> onDrag2 = null;
    public Action<PointerEventData> onBeginDrag = null;
    public Action<PointerEventData> onBeginDrag2 = null;
    public Action<PointerEventData> onEndDrag = null;
    public Action<PointerEventData> onEndDrag2 = null;
    /// <summary>
    /// Selection callbacks take BaseEventData, have a single slot each and have no addCallBack
    /// method.
    /// </summary>
    public Action<BaseEventData> onSelect = null;
    public Action<BaseEventData> onUpdateSelect = null;
    public Action<BaseEventData> onDeSelect = null;

    private GameObject _target = null;
    /// <summary>
    /// When null, events are handled locally; when set, each pointer event is forwarded to this
    /// object, and the local callbacks then depend on that object handling it.
    /// </summary>
    public GameObject SendEventTarget
    {
        get { return _target; }
        set { _target = value; }
    }
    /// <summary>
    /// Returns the listener already on go or adds one, so repeated calls share one component and
    /// its callback slots.
    /// </summary>
    static public EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) 
            listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // The base call fires any PointerClick entries configured on the EventTrigger before the
        // code callbacks run.
        base.OnPointerClick(eventData);
        if (null==SendEventTarget)
        {
            if (null != onClick)
                onClick(eventData);
            if (null != onClick2)
                onClick2(eventData);                        
        }
        else if(ExecuteEvents.Execute<IPointerClickHandler>(SendEventTarget, eventData, ExecuteEvents.pointerClickHandler))
        {
            if (null != onClick)
                onClick(eventData);
            if (null != onClick2)
                onClick2(eventData);          
        }
    }

    /// <summary>
    /// Same pattern as the click handler, forwarding through IPointerDownHandler.
    /// </summary>
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        if (null == SendEventTarget)
        {
            if (null != onDown)
                onDown(eventData);
            if (null != onDown2)
                onDown2(eventData);
        }
         else if (ExecuteEvents.Execute<IPointerDownHandler>(SendEventTarget,eventData, ExecuteEvents.pointerDownHandler))
        {
            if (null != onDown)
              onDown(eventData);
            if (null != onDown2)
                onDown2(eventData);
        }
    }

    /// <summary>
    /// Same pattern, forwarding through IPointerEnterHandler; with a target lacking that handler,
    /// onEnter stays silent even though the base entries still fire.
    /// </summary>
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        if (null == SendEventTarget)
        {
            if (null != onEnter)
                onEnter(eventData);
            if (null != onEnter2)
                onEnter2(eventData);
        }
        else if(ExecuteEvents.Execute<IPointerEnterHandler>(SendEventTarget, eventData, ExecuteEvents.pointerEnterHandler))
        {
            if (null != onEnter)
                onEnter(eventData);
            if (null != onEnter2)
                onEnter2(eventData);
        }
    }

    /// <summary>
    /// Same pattern, forwarding through IPointerExitHandler. Enter and exit are checked separately,
    /// so a target handling only one of them makes the local callbacks see only that half.
    /// </summary>
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (null == SendEventTarget)
        {
            if (null != onExit)
                onExit(eventData);
            if (null != onExit2)
                onExit2(eventData);
        }
        else if (ExecuteEvents.Execute <IPointerExitHandler>(SendEventTarget, eventData, ExecuteEvents.pointerExitHandler))
        {
            if (null != onExit)
                onExit(eventData);
            if (null != onExit2)
                onExit2(eventData);
        }
    }

    /// <summary>
    /// Same pattern, forwarding through IPointerUpHandler.
    /// </summary>
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (null == SendEventTarget)
        {
            if (null != onUp)
                onUp(eventData);
            if (null != onUp2)
                onUp2(eventData);
            
        }
       else if (ExecuteEvents.Execute <IPointerUpHandler>(SendEventTarget, eventData, ExecuteEvents.pointerUpHandler))
        {
            if (null != onUp)
                onUp(eventData);
            if (null != onUp2)
                onUp2(eventData);
        }
    }

    /// <summary>
    /// Runs on each drag movement, forwarding through IDragHandler. A target that implements
    /// IBeginDragHandler but not IDragHandler lets onBeginDrag fire while onDrag never does.
    /// </summary>
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        if (null == SendEventTarget)
        {
            if (null != onDrag)
                onDrag(eventData);
            if (null != onDrag2)
                onDrag2(eventData);
        }
       else if (ExecuteEvents.Execute<IDragHandler>(SendEventTarget, eventData, ExecuteEvents.dragHandler))
        {
            if (null != onDrag)
                onDrag(eventData);
            if (null != onDrag2)
                onDrag2(eventData);
        }
    }

    /// <summary>
    /// Same pattern, forwarding through IBeginDragHandler.
    /// </summary>
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        if (null == SendEventTarget)
        {
            if (null != onBeginDrag)
                onBeginDrag(eventData);
            if (null != onBeginDrag2)
                onBeginDrag2(eventData);
        }
        else if (ExecuteEvents.Execute<IBeginDragHandler>(SendEventTarget, eventData, ExecuteEvents.beginDragHandler))
        {
            if (null != onBeginDrag)
                onBeginDrag(eventData);
            if (null != onBeginDrag2)
                onBeginDrag2(eventData);
        }
    }

    /// <summary>
    /// Same pattern, forwarding through IEndDragHandler.
    /// </summary>
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        if (null == SendEventTarget)
        {
            if (null != onEndDrag)
                onEndDrag(eventData);
            if (null != onEndDrag2)
                onEndDrag2(eventData);
        }
        else if (ExecuteEvents.Execute<IEndDragHandler>(SendEventTarget, eventData, ExecuteEvents.endDragHandler))
        {
            if (null != onEndDrag)
                onEndDrag(eventData);
            if (null != onEndDrag2)
                onEndDrag2(eventData);
        }
    }

    /// <summary>
    /// This and the overrides down to OnCancel only run the base EventTrigger entries; none of the
    /// callback fields is invoked from them, including onSelect and onUpdateSelect.
    /// </summary>
    public override void OnDrop(PointerEventData eventData)
    {
        base.OnDrop(eventData);
    }

    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        base.OnInitializePotentialDrag(eventData);
    }

    public override void OnMove(AxisEventData eventData)
    {
        base.OnMove(eventData);
    }

    public override void OnScroll(PointerEventData eventData)
    {
        base.OnScroll(eventData);
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
    }

    public override void OnSubmit(BaseEventData eventData)
    {
        base.OnSubmit(eventData);
    }

    public override void OnUpdateSelected(BaseEventData eventData)
    {
        base.OnUpdateSelected(eventData);
    }

    public override void OnCancel(BaseEventData eventData)
    {
        base.OnCancel(eventData);
    }

    /// <summary>
    /// Unlike the pointer handlers, onDeSelect is not routed through SendEventTarget and runs
    /// whenever it is set.
    /// </summary>
    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        if (null != onDeSelect)
            onDeSelect(eventData);
    }
    //新增回调函数列表
    //左键单击
    public virtual void addCallBack_onClick(System.Action<PointerEventData> callback)
    {
        // Fills onClick first, then onClick2. Once both are set, a further callback is dropped
        // with no notice, and adding the same delegate twice makes it run twice per click.
        if (null == onClick)
        {
            onClick = callback;
        }
        else if (null == onClick2)
        {
            onClick2 = callback;
        }
    }
    //按下
    public virtual void addCallBack_onDown(System.Action<PointerEventData> callback)
    {
        // Same two-slot fill as addCallBack_onClick; assigning onDown directly overwrites instead.
        if (null == onDown)
        {
            onDown = callback;
        }
        else if (null == onDown2)
        {
            onDown2 = callback;
        }
    }
    //进入
    public virtual void addCallBack_onEnter(System.Action<PointerEventData> callback)
    {
        // Same two-slot fill; a third enter callback is dropped.
        if (null == onEnter)
        {
            onEnter = callback;
        }
        else if (null == onEnter2)
        {
            onEnter2 = callback;
        }
    }
    //离开
    public virtual void addCallBack_onExit(System.Action<PointerEventData> callback)
    {
        // Same two-slot fill; a third exit callback is dropped.
        if (null == onExit)
        {
            onExit = callback;
        }
        else if (null == onExit2)
        {
            onExit2 = callback;
        }
    }
    //抬起
    public virtual void addCallBack_onUp(System.Action<PointerEventData> callback)
    {
        // Same two-slot fill; a third up callback is dropped.
        if (null == onUp)
        {
            onUp = callback;
        }
        else if (null == onUp2)
        {
            onUp2 = callback;
        }
    }
    //拖拽
    public virtual void addCallBack_onDrag(System.Action<PointerEventData> callback)
    {
        // Same two-slot fill; a third drag callback is dropped.
        if (null == onDrag)
        {
            onDrag = callback;
        }
        else if (null == onDrag2)
        {
            onDrag2 = callback;
        }
    }

    //开始拖拽
    public virtual void addCallBack_onBeginDrag(System.Action<PointerEventData> callback)
    {
        // Same two-slot fill; a third begin-drag callback is dropped.
        if (null == onBeginDrag)
        {
            onBeginDrag = callback;
        }
        else if (null == onBeginDrag2)
        {
            onBeginDrag2 = callback;
        }
    }

    //结束拖拽
    public virtual void addCallBack_onEndDrag(System.Action<PointerEventData> callback)
    {
        // Same two-slot fill; a third end-drag callback is dropped.
        if (null == onEndDrag)
        {
            onEndDrag = callback;
        }
        else if (null == onEndDrag2)
        {
            onEndDrag2 = callback;
        }
    }
    //挤压回调函数列表
    protected virtual void ExtrudeCallBack(List<System.Action<PointerEventData>> _callBackList, BaseEventData _baseData)
    {
    }
}
