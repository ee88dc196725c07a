// Stand-in for Unity: the event system, written from the scripts' calls. Down, Up, Tap and Drag are
// not Unity API: they are how the host routes a touch to an object of the loaded scene by name.
using System;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem
    {
        public static EventSystem current { get; internal set; } = new EventSystem();
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject) return;
            if (currentSelectedGameObject) Execute<IDeselectHandler>(currentSelectedGameObject, h => h.OnDeselect(new BaseEventData(this)));
            currentSelectedGameObject = selected;
            if (selected) Execute<ISelectHandler>(selected, h => h.OnSelect(new BaseEventData(this)));
        }

        /// <summary>Calls the handler on every component of the object that has it; an exception is logged.</summary>
        static void Execute<T>(GameObject go, Action<T> call)
        {
            foreach (var h in go.components.OfType<T>().ToArray()) Engine.Guard(() => call(h));
        }

        static bool Route(string name, Action<GameObject, PointerEventData> route)
        {
            var go = Engine.Find(name);
            if (go == null) { Debug.Log("No active object named " + name); return false; }
            route(go, new PointerEventData(current) { position = go.transform.position });
            return true;
        }

        /// <summary>A finger goes down on the object: it is selected, then gets its pointer-down handlers.</summary>
        public static bool Down(string name) => Route(name, (go, e) =>
        {
            current.SetSelectedGameObject(go);
            Execute<IPointerDownHandler>(go, h => h.OnPointerDown(e));
        });

        public static bool Up(string name) => Route(name, (go, e) => Execute<IPointerUpHandler>(go, h => h.OnPointerUp(e)));

        /// <summary>Down, up and a click.</summary>
        public static bool Tap(string name) => Down(name) && Up(name) &&
            Route(name, (go, e) => Execute<IPointerClickHandler>(go, h => h.OnPointerClick(e)));

        /// <summary>A drag from the object's position by (dx, dy): begin, drag and end handlers.</summary>
        public static bool Drag(string name, float dx, float dy) => Route(name, (go, e) =>
        {
            Execute<IBeginDragHandler>(go, h => h.OnBeginDrag(e));
            e.delta = new Vector2(dx, dy);
            e.position = e.position + e.delta;
            Execute<IDragHandler>(go, h => h.OnDrag(e));
            Execute<IEndDragHandler>(go, h => h.OnEndDrag(e));
        });
    }
}
