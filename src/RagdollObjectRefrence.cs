/*
 * Swaps a character for its prepared ragdoll. Each variant activates the ragdoll and detaches it
 * so it survives the Destroy of this object, then removes this object. The variants differ in
 * their pushes, sound and ragdoll lifetime.
 */
using UnityEngine;
public class RagdollObjectRefrence : MonoBehaviour
{
    public GameObject ragdollRefrence;
    public bool isMenu = false;

    public void ActivateRagdoll()
        {
            // Untagging first keeps tag-based lookups from finding this object before Destroy
            // takes effect.
            this.gameObject.tag = "Untagged";
            ragdollRefrence.SetActive(true);
            ragdollRefrence.transform.parent = null;
            ragdollRefrence.GetComponentInChildren<Rigidbody>().AddForce(-transform.forward * 100.0f, ForceMode.Impulse);
            ragdollRefrence.GetComponentInChildren<Rigidbody>().AddForce(transform.up * 150.0f, ForceMode.Impulse);
            GameManager.Instance.ChangeState(GameManager.SoundState.HUMANKILLSOUND);
        if (!isMenu)
        { 
            Destroy(ragdollRefrence, 4);
        }
        Destroy(this.gameObject);
    }
    public GameObject JustActivateRagdoll()
    {
        ragdollRefrence.SetActive(true);
        ragdollRefrence.transform.parent = null;
        Destroy(this.gameObject);
        return ragdollRefrence;
    }

    public void ActivateRagdoll(Vector3 playerPosition, Vector3 humanPosition)
    {
        Vector3 relativePos = playerPosition - humanPosition;
        // Only z survives: player (3,0,10) and human (1,0,4) give (0,0,6), so the push is (0,0,-6)
        // times 60, and it grows with distance.
        relativePos.x = relativePos.y = 0;
        ActivateRagdoll(-relativePos);
    }

    public void ActivateRagdoll(Vector3 direction)
    {
        ragdollRefrence.SetActive(true);
        ragdollRefrence.transform.parent = null;
        ragdollRefrence.GetComponentInChildren<Rigidbody>().AddForce(direction * 60f, ForceMode.Impulse);
        ragdollRefrence.GetComponentInChildren<Rigidbody>().AddForce(SingletonForScripts<References>.Instance.player.transform.up * 60f, ForceMode.Impulse);
        GameManager.Instance.ChangeState(GameManager.SoundState.HUMANKILLSOUND);
        Destroy(this.gameObject);
    }
}
