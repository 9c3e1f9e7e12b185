using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starting the next level runs the blackscreen fade, which loads the level.
/// </summary>
public class StartLevel : MonoBehaviour
{
    public GameObject blackscreen;

    public void nextlevel(){
        blackscreen.GetComponent<Alpha0>().StartLevelFunction();
    }    
}
