using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[AddComponentMenu("UI/TV_Dropdown", 35)]
public class MyDropdown : Dropdown {
protected override DropdownItem CreateItem(DropdownItem itemTemplate)
{
return Instantiate (itemTemplate);
}
#if true
    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("OnPointerClick");
    }
    public override void OnSubmit(UnityEngine.EventSystems.BaseEventData eventData)
    {
        Debug.Log("OnSubmit");
        base.OnSubmit(eventData);
    }
    public override void OnCancel(UnityEngine.EventSystems.BaseEventData eventData)
    {
        Debug.Log("OnCancel");
        base.OnCancel(eventData);
    }
    public override void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        Debug.Log("OnDeselect");
        base.OnDeselect(eventData);
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("OnPointerDown");
        base.OnPointerDown(eventData);
    }
 
    public override void OnSelect(BaseEventData eventData)
    {
        Debug.Log("OnSelect");
        base.OnSelect(eventData);
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("OnPointerEnter");
        base.OnPointerEnter(eventData);
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("OnPointerUp");
        base.OnPointerUp(eventData);
    }
    protected override GameObject CreateBlocker(Canvas rootCanvas)
    {
        Debug.Log("CreateBlocker");
        return base.CreateBlocker(rootCanvas);
    }
    protected override void DestroyBlocker(GameObject blocker)
    {
        Debug.Log("DestroyBlocker");
        base.DestroyBlocker(blocker);
    }
    protected override void DestroyDropdownList(GameObject dropdownList)
    {
        Debug.Log("DestroyDropdownList");
        base.DestroyDropdownList(dropdownList);
    }
    protected override void DestroyItem(DropdownItem item)
    {
        Debug.Log("DestroyItem");
        base.DestroyItem(item);
    }
    public override void Hide()
    {
        Debug.Log("Hide");
        base.Hide();
    }
#endif
    protected class DropdownItemMy : DropdownItem
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
            Debug.Log("OnPointerEnter Internal");
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
 
        public void OnCancel(BaseEventData eventData)
        {
            Debug.Log("OnCancel Internal");
            Dropdown dropdown = GetComponentInParent<Dropdown>();
            if(dropdown)
                dropdown.Hide();
        }
 
    }
}
