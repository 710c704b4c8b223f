/*
 * When the player enters its trigger, shows a popup asking them to find the item named by the part
 * of this object's name before "Silhoutte".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SilhoutteController : MonoBehaviour {
    

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    private void OnTriggerEnter(Collider obj)
    {
        if (obj.gameObject.tag.Equals("Player")) {
            GameObject unlockPopup = (GameObject)Instantiate(Resources.Load("uGUIMenus/" + "DecorateHomePopup"));
            // For example, "chairSilhoutte" gives "chair", shown as "Chair". A name without
            // "Silhoutte" makes IndexOf return -1, and Remove throws.
            string objName = name.Remove(name.IndexOf("Silhoutte"));
            unlockPopup.transform.Find("Panel/lbl_congratulations").GetComponent<Text>().text = "Find \n" + objName.Substring(0, 1).ToUpper() + objName.Substring(1) + "\n in the \nworld to unlock";
        }
    }
}
