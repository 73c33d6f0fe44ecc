/*
 * At start, scales local x to a 4:3 width; on a 1920x1080 screen, 1440/1920 gives 0.75.
 */
using UnityEngine;

public class KeepProportion : MonoBehaviour {

    // Use this for initialization
	void Start () {
        if(transform!=null) {
        float targetwidth = (4.0f / 3.0f) * Screen.height;
            
        float widthratio = targetwidth / Screen.width;
            transform.localScale = new Vector3(transform.localScale.x * widthratio, transform.localScale.y, transform.localScale.z);
        }
    }
}
