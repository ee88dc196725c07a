/*
 * Lets a UI element be dragged only if InputManager.isDragging is set when the drag begins. While
 * dragging, the element snaps to a grid of 0.05*Screen.dpi pixels, and the final position is saved
 * in PlayerPrefs under the object's name plus "_x" and "_y". In Awake, a positive "FlushLayout"
 * value zeroes that saved position. Start applies the saved position, rounds it onto the grid, and
 * loads the function numbers and label text through ReadNames.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	// Functionality of button, used to pull proper callbacks
    public int funcNumber = 0;
    private bool isDragging = false;
    public int altFuncNumber = 12;
    private Vector2 pos = Vector2.zero;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(InputManager.isDragging)
        {
            isDragging = true;
            Debug.Log("OnBeginDrag");
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if(isDragging)
        {
            // Grid size in screen space for snapping
            float gridsize = 0.05f*Screen.dpi;
            // The cast truncates toward zero. For example, at 160 dpi the grid is 8 pixels, so
            // x=21 gives qx=2 and pos.x=16.
            int qx = (int)(eventData.position.x/(gridsize));
            int qy = (int)(eventData.position.y/(gridsize));

            pos.x = qx*(gridsize);
            pos.y = qy*(gridsize);
            transform.position = pos;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(isDragging)
        {
            isDragging = false;
            PlayerPrefs.SetFloat(transform.name+"_x", transform.position.x);
            PlayerPrefs.SetFloat(transform.name+"_y", transform.position.y);
            Debug.Log("OnEndDrag");
        }
    }

    void Awake()
    {
        if(PlayerPrefs.GetInt("FlushLayout",0) > 0)
        {
            PlayerPrefs.SetFloat(transform.name+"_x", 0.0f);
            PlayerPrefs.SetFloat(transform.name+"_y", 0.0f);
        }
    }

	// Use this for initialization
	void Start ()
    {
        ReadNames();
        pos.x = PlayerPrefs.GetFloat(transform.name+"_x", 0.0f);
        pos.y = PlayerPrefs.GetFloat(transform.name+"_y", 0.0f);
        // Both coordinates must be nonzero, so a saved x or y of exactly 0, including the flushed
        // or missing default, keeps the scene position.
        if(pos.x != 0.0f && pos.y != 0.0f)
        {
            transform.position = pos;
            Debug.Log("Read from scratch");
        }

        // Snap to grid
        float gridsize = 0.05f*Screen.dpi;
        // Use these absolute values to add the sign after applying rounding
        int qx = (int)Mathf.Round(Mathf.Abs(transform.position.x)/(gridsize));
        int qy = (int)Mathf.Round(Mathf.Abs(transform.position.y)/(gridsize));
        // The sign is reapplied after rounding the magnitude. With an 8-pixel grid, x=-13 gives
        // qx=2 and sx=-1, so pos.x=-16.
        int sx = 1;
        int sy = 1;
        if(transform.position.x < 0.0f)
            sx = -1;
        if(transform.position.y < 0.0f)
            sy = -1;
        pos.x = sx*qx*(gridsize);
        pos.y = sy*qy*(gridsize);
        transform.position = pos;
	}

    public void ReadNames()
    {
        // The name needs at least one dash. The segment after the first dash is the key suffix.
        int priNum = PlayerPrefs.GetInt("PRI-"+transform.name.Split('-')[1],-1);
        int altNum = PlayerPrefs.GetInt("ALT-"+transform.name.Split('-')[1],-1);

        // Stored numbers replace the inspector values only when both keys exist, since -1 marks a
        // missing key.
        if(priNum >= 0 && altNum >= 0)
        {
            funcNumber = priNum;
            altFuncNumber = altNum;
            Debug.Log("Read nums, "+transform.name+" PRI: "+funcNumber+" ALT: "+altFuncNumber);
        }
        // The first child must carry a Text component, which shows the primary function's name.
        UnityEngine.UI.Text label = transform.GetChild(0).GetComponent<UnityEngine.UI.Text>();
        label.text = InputManager.fNames[funcNumber];
    }
}
