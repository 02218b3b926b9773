using UnityEngine;
using UnityEngine.Events;

public class MusicButton : MonoBehaviour
{
    public UnityEvent OnClick = new UnityEvent();
    public GameObject definedButton;

    // Start is called before the first frame update
    void Start()
    {
        // Overwrites any Inspector value with this object.
        definedButton = this.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // Physics.Raycast hits only 3D colliders and stops at the first one. Any collider in front
        // of this object blocks the click, and Camera.main must exist.
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out hit) && hit.collider.gameObject == this.gameObject)
        {
            Debug.Log("Button Clicked");
            OnClick.Invoke();
        }
    }
}
