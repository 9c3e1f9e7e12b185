/*
 * Fades a black image to opaque in 0.01 alpha steps, loads "FirstScene", then fades it back out.
 * Awake keeps the parent canvas alive across scene loads, which lets the coroutine running on this
 * object finish the fade-out in the new scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Alpha0 : MonoBehaviour {

    public Image blackscreen;
    bool clicked;
    float alpha;

    void Awake()
    {
        gameObject.transform.parent.GetComponent<Canvas>().enabled = true;
        DontDestroyOnLoad(gameObject.transform.parent.gameObject);
        gameObject.GetComponent<CanvasRenderer>().SetAlpha(0f);
    }

    public void StartLevelFunction()
    {
        StartCoroutine(fade());
    }

    public IEnumerator fade()
    {
        // clicked makes only the first call fade; later calls end at once.
        if (clicked == false)
        {
            clicked = true;
            // alpha starts at 0, so each fade takes about 100 steps of at least 0.01 s, roughly
            // one second or more.
            while (blackscreen.GetComponent<CanvasRenderer>().GetAlpha() < 1)
            {
                alpha += 0.01f;
                blackscreen.GetComponent<CanvasRenderer>().SetAlpha(alpha);
                yield return new WaitForSeconds(0.01f);
            }

            yield return new WaitForSeconds(0.1f);
            SceneManager.LoadScene("FirstScene");
            yield return new WaitForSeconds(0.1f);

            while (blackscreen.GetComponent<CanvasRenderer>().GetAlpha() > 0)
            {
                alpha -= 0.01f;
                blackscreen.GetComponent<CanvasRenderer>().SetAlpha(alpha);
                yield return new WaitForSeconds(0.01f);
            }
        }
        
    }
}
