/*
 * When the player bumps this tree, pushes its rigidbody up and along the player's facing; the
 * first hit also spawns a leaves effect and plays a sound.
 */
using UnityEngine;

public class treescript : MonoBehaviour {

    [SerializeField]
    GameObject leavesEffect;
    Transform treeTransform;
    Rigidbody treeRigidbody;
    bool isTreeFallen;

	private void Awake()
	{
        treeTransform = transform;
        treeRigidbody = GetComponent<Rigidbody>();
        isTreeFallen = false;
        
	}

	private void OnCollisionEnter(Collision collide)
	{
		if (collide.gameObject.CompareTag("Player")) {
            if (!isTreeFallen)
            {
                isTreeFallen = true;
                Instantiate(leavesEffect, treeTransform.position, Quaternion.identity);
                if (UserPrefs.isSound)
                {
                    SingeltonBase<SoundManager>.Instance.playOtherSound(8);
                }
            }
            // The force is applied on every player hit: 100 along the tree's up plus 150 along the
            // player's forward.
            treeRigidbody.AddForce(treeTransform.up * 100 + collide.transform.forward * 150);
        }
	}
}
