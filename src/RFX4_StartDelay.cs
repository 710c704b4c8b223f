/*
 * Hides ActivatedGameObject on enable and shows it again after Delay seconds through Invoke. If
 * UserPrefs.isSound is false, this object is destroyed or deactivated.
 */
using UnityEngine;

public class RFX4_StartDelay : MonoBehaviour {

    public GameObject ActivatedGameObject;
    public float Delay = 1f;

    private void OnEnable () {
       if( UserPrefs.isSound==false ){
			Destroy(this.gameObject);
		}   
        ActivatedGameObject.SetActive(false);
        Invoke("ActivateGO", Delay);
    }
    void Update () {
       if( UserPrefs.isSound==false ){
			this.gameObject.SetActive( false );
		}else{
			 this.gameObject.SetActive( true );
        }
    }

    void ActivateGO () {      
        ActivatedGameObject.SetActive(true);
    }

    private void OnDisable () {
        // Any deactivation, including the one from Update, drops the pending ActivateGO call, so
        // the target stays hidden.
        CancelInvoke("ActivateGO");
    }
}
