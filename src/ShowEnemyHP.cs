/*
 * Each frame, this object's RectTransform x scale is set to the health fraction of its
 * grandparent. A grandparent named "GoatBoss" uses its GoatBoss hp against a fixed maximum of
 * 1000; any other grandparent uses its AI hp and maxhp.
 */
using UnityEngine;

public class ShowEnemyHP : MonoBehaviour
{
    float hp;
    float maxhp;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        GameObject parent = base.gameObject.transform.parent.gameObject.transform.parent.gameObject;
        if (parent.name == "GoatBoss"){
             hp= parent.GetComponent<GoatBoss>().hp;
             maxhp = 1000;
        } else {
            hp = parent.GetComponent<AI>().hp;
            maxhp = parent.GetComponent<AI>().maxhp;
        }
        // A zero or negative fraction is held at 0, so hp -50 gives an empty bar rather than a
        // flipped one.
        if (hp/maxhp <= 0){
            base.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0,1,1);
        } else {
            base.gameObject.GetComponent<RectTransform>().localScale = new Vector3(hp/maxhp,1,1);
       }
    }
}
