// Stand-in for Unity: the UI components that the scripts and the example use, written from their
// calls. Nothing is drawn; values, colours and events behave as the scripts expect.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        Action<T0> calls;
        public void AddListener(Action<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class CanvasScaler : Behaviour { }

    public class Scrollbar : Behaviour
    {
        public float value;
    }

    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, ISelectHandler, IDeselectHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    /// <summary>Fires onValueChanged when the value changes.</summary>
    public class Slider : Selectable
    {
        float m_Value;
        public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value
        {
            get => m_Value;
            // Not clamped: Unity's Slider keeps the value between minValue and maxValue.
            set { if (value == m_Value) return; m_Value = value; onValueChanged.Invoke(value); }
        }
    }

    /// <summary>
    /// A click opens the list: a blocker, then an item per option cloned from a template (CreateItem).
    /// Clicking an item sets the value, which fires onValueChanged, and hides the list again.
    /// </summary>
    public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        protected class DropdownItem : MonoBehaviour, IPointerClickHandler
        {
            internal int index;

            public void OnPointerClick(PointerEventData eventData)
            {
                Dropdown dropdown = GetComponentInParent<Dropdown>();
                dropdown.value = index;
                dropdown.Hide();
            }
        }

        public List<OptionData> options = new List<OptionData>();
        public readonly UnityEvent<int> onValueChanged = new UnityEvent<int>();
        int m_Value;
        GameObject m_Blocker, m_List;
        DropdownItem m_Template;
        readonly List<DropdownItem> m_Items = new List<DropdownItem>();

        public int value
        {
            get => m_Value;
            // Not clamped to the option count and no caption refresh, both of which Unity's
            // Dropdown does.
            set { if (value == m_Value) return; m_Value = value; onValueChanged.Invoke(value); }
        }

        public virtual void OnPointerClick(PointerEventData eventData) => Show();
        public virtual void OnSubmit(BaseEventData eventData) => Show();
        public virtual void OnCancel(BaseEventData eventData) => Hide();

        public void Show()
        {
            if (m_List) return;
            m_Blocker = CreateBlocker(GetComponentInParent<Canvas>());
            m_List = new GameObject("Dropdown List");
            m_List.transform.parent = transform;
            if (m_Template == null)
            {
                m_Template = new GameObject("Item").AddComponent<DropdownItem>();
                m_Template.gameObject.SetActive(false);
                m_Template.transform.parent = transform;
            }
            for (int i = 0; i < options.Count; i++)
            {
                DropdownItem item = CreateItem(m_Template);
                item.name = "Item " + i;
                item.index = i;
                item.gameObject.SetActive(true);
                item.transform.parent = m_List.transform;
                m_Items.Add(item);
            }
        }

        public virtual void Hide()
        {
            // The list goes at once; Unity fades it out and destroys it after a short delay.
            foreach (DropdownItem item in m_Items) DestroyItem(item);
            m_Items.Clear();
            if (m_List) DestroyDropdownList(m_List);
            if (m_Blocker) DestroyBlocker(m_Blocker);
            m_List = m_Blocker = null;
        }

        protected virtual GameObject CreateBlocker(Canvas rootCanvas)
        {
            var blocker = new GameObject("Blocker");
            if (rootCanvas) blocker.transform.parent = rootCanvas.transform;
            return blocker;
        }

        protected virtual void DestroyBlocker(GameObject blocker) => Destroy(blocker);
        protected virtual DropdownItem CreateItem(DropdownItem itemTemplate) => Instantiate(itemTemplate);
        protected virtual void DestroyDropdownList(GameObject dropdownList) => Destroy(dropdownList);
        /// <summary>Items go with the list.</summary>
        protected virtual void DestroyItem(DropdownItem item) { }
    }
}
