using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starting the next level only triggers the blackscreen fade.
/// </summary>
public class StartLevel : MonoBehaviour
{
    public GameObject blackscreen;

    public void nextlevel(){
        blackscreen.GetComponent<Alpha0>().fade();
    }    
}
