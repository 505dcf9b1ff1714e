using UnityEngine;

public class TouchEffectCtr : MonoBehaviour {

    // Use this for initialization
    void Start () {
        gameObject.layer = LayerMask.NameToLayer("TOP");
	}
	
	// Update is called once per frame
	void Update () {
	    // Hides the effect once the sprite shows the frame named touchEffect23.
	    if(gameObject.GetComponent<UISprite>().spriteName == "touchEffect23")
        {
            gameObject.SetActive(false);
        }
	}
}
