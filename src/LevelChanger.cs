/*
 * Fading starts through the animator's FadeOut trigger. OnFadeComplete, run as a coroutine, waits
 * one second and loads the scene "FirstScene". It loads only after this object has seen the Menu
 * scene active, and it clears canload so a single load follows each time the Menu scene sets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChanger : MonoBehaviour
{
    public Animator animator;

    private bool canload;

    public string levelToLoad;
    // Update is called once per frame
    void Update()
    {
        if(SceneManager.GetActiveScene().name == "Menu")
            canload = true;
    }
    public void FadeToLevel(string level)
    {
        animator.SetTrigger("FadeOut");
        levelToLoad = level;
    }
    public System.Collections.IEnumerator OnFadeComplete()
    {
        if (levelToLoad != null && canload)
        {
            canload = false;
            yield return new WaitForSeconds(1f);
            SceneManager.LoadScene("FirstScene");
        }

    }
}
