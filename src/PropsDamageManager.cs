/*
 * isDamaged lets only the first GetDamage act. That call asks References for the knock-away effect
 * with this prop's name, sound ID, force and effect path, passing the player along, and then adds
 * the Props XP score through PlayerXpManager.
 */
using UnityEngine;

/// <summary>
/// A prop that the stomp knocks away once, giving the "Props" XP.
/// </summary>
public class PropsDamageManager : MonoBehaviour
{
    public string propName = "bench";
    public int soundID = 9;
    public float force = 5f;
    public string effectPath = "Effects/Sparks";

    bool isDamaged;

    public void GetDamage()
    {
        if (isDamaged)
        {
            return;
        }
        isDamaged = true;
        References references = SingletonForScripts<References>.Instance;
        references.ApplyCollisionEffectProps(GetComponent<Collider>(), propName, soundID, force, references.player, effectPath, true);
        SingeltonBase<PlayerXpManager>.Instance.UpdatePlayerXp(SingeltonBase<PlayerXpManager>.Instance.GetScoreTagBased("Props"));
    }
}
