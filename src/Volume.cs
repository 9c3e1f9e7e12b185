/*
 * Each frame, the global AudioListener volume is set to this object's Slider value.
 */
using UnityEngine;

public class Volume : MonoBehaviour
{
    void Update()
    {
        AudioListener.volume = this.GetComponent<UnityEngine.UI.Slider>().value;
    }
}
