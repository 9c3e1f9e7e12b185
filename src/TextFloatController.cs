/*
 * Initialize must run first, to find the "DamagePopUp" canvas. CreateFloatingText then makes a
 * popup, places it at the screen point of location shifted by up to 0.5 world units on each axis,
 * and sets its text and colour.
 */
using UnityEngine;

public class TextFloatController : MonoBehaviour
{

    public GameObject popupText;
    public GameObject canvas;

    public void Initialize(){
           canvas = GameObject.Find("DamagePopUp");
    }
    
    public void CreateFloatingText(string text, Transform location, Color c){
          GameObject instance = Instantiate(popupText);
          Vector2 screenPos = Camera.main.WorldToScreenPoint(new Vector2(location.position.x+Random.Range(-0.5f,0.5f),location.position.y+Random.Range(-0.5f,0.5f)));
          // Parenting with false keeps the prefab's local values, and the position is then
          // overwritten with the screen point.
          instance.transform.SetParent(canvas.transform,false);
          instance.transform.position = screenPos;

          instance.GetComponent<TextFloat>().SetText(text);
          instance.GetComponentInChildren<UnityEngine.UI.Text>().color = c;
    }
}
