/*
 * Destroys the popup once the clip currently playing on animator layer 0 has run its full length;
 * SetText fills in its label.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFloat : MonoBehaviour
{
    public Animator anim;
    public Text damageText;
    void Start(){
      AnimatorClipInfo[] animatorInfo = anim.GetCurrentAnimatorClipInfo (0);
      Destroy(gameObject, animatorInfo[0].clip.length);
    }
    public void SetText(string text){
         damageText.text = text;
    }
}
