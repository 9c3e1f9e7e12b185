/*
 * Reapplies the monitor's current resolution, passing the flag as SetResolution's fullscreen
 * argument.
 */
using UnityEngine;

public class ChangeResolution : MonoBehaviour
{
    public void SetRes(bool windowed)
    {
        int width = Screen.currentResolution.width;
        int height = Screen.currentResolution.height;
        Screen.SetResolution(width, height, windowed);
    }
}
