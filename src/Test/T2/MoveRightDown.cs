using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Fires on press rather than release, with the same idle gate as the Button listener, so presses
/// are ignored while the goblin is busy.
/// </summary>
public class MoveRightDown : MonoBehaviour, IPointerDownHandler
{
    public GoblinScript character;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (character.idle == true) character.MoveRightDown();
    }
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
