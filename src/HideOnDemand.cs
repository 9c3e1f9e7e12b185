using UnityEngine;

public class HideOnDemand : MonoBehaviour
{
    public Canvas inv;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Raycasting follows the inventory canvas, so this canvas's UI only takes clicks while the
        // inventory is shown.
        if(inv.enabled)
        {
            gameObject.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
        }
        else
        {
            gameObject.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
        }
    }
}
