/*
 * Reacts to the player's CharacterController bumping into scenery and characters, choosing the
 * response by the hit object's tag. Most prop tags spawn hit effect 0 at the contact point, which
 * is removed after 0.3 seconds. They also pass a lowercase name, a number, the force and an effect
 * path to References.ApplyCollisionEffectProps. Traffic cars trigger a stomp attack, and enemies
 * are pushed only when the player controller's y value is above 0.3.
 */
using UnityEngine;

public class PropsUpdateScore : MonoBehaviour
{
    public float forceValue = 5f;
    private float timer;

    private Collider[] allColliders;


    private void Start()
    {
        timer = 3f;
    }


    /// <summary>
    /// Unity calls this on the object that owns a CharacterController whenever that controller's
    /// Move touches a collider, so it can fire repeatedly while the player pushes against one
    /// object.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit collide)
    {
        // Every branch that spawns a hit effect uses the first entry of hit_effects.
        int constructionEffectIndex = 0;

        switch (collide.gameObject.tag)
        {
            // The name strings passed below are ones also listed in PointsManager's targetNames;
            // TrafficLights reuses "light".
            case "Bench":
                Destroy(Instantiate(SingletonForScripts<References>.Instance.hit_effects[constructionEffectIndex], collide.point, Quaternion.identity), 0.3f);
                SingletonForScripts<References>.Instance.ApplyCollisionEffectProps(collide.collider, "bench",9, forceValue, this.transform, "Effects/Sparks", true);
                break;

            case "Bush":
                Destroy(Instantiate(SingletonForScripts<References>.Instance.hit_effects[constructionEffectIndex], collide.point, Quaternion.identity), 0.3f);
                SingletonForScripts<References>.Instance.ApplyCollisionEffectProps(collide.collider, "bush",9, forceValue, this.transform, "Effects/Sparks", true);
                break;
            case "Lights":
                Destroy(Instantiate(SingletonForScripts<References>.Instance.hit_effects[constructionEffectIndex], collide.point, Quaternion.identity), 0.3f);
                SingletonForScripts<References>.Instance.ApplyCollisionEffectProps(collide.collider, "light", 9, forceValue, this.transform, "Effects/Sparks", true);
                break;
            case "TrafficLights":
                Destroy(Instantiate(SingletonForScripts<References>.Instance.hit_effects[constructionEffectIndex], collide.point, Quaternion.identity), 0.3f);
                SingletonForScripts<References>.Instance.ApplyCollisionEffectProps(collide.collider, "light",9, forceValue, this.transform, "Effects/Sparks", true);
                break;
            case "TrashCans":
                Destroy(Instantiate(SingletonForScripts<References>.Instance.hit_effects[constructionEffectIndex], collide.point, Quaternion.identity), 0.3f);
                SingletonForScripts<References>.Instance.ApplyCollisionEffectProps(collide.collider, "trashCan",9, forceValue, this.transform, "Effects/Sparks", true);
                break;
            case "MailBox":
                Destroy(Instantiate(SingletonForScripts<References>.Instance.hit_effects[constructionEffectIndex], collide.point, Quaternion.identity), 0.3f);
                SingletonForScripts<References>.Instance.ApplyCollisionEffectProps(collide.collider, "mailBox",9, forceValue, this.transform, "Effects/Sparks", true);
                break;
            case "StreetPhone":
                Destroy(Instantiate(SingletonForScripts<References>.Instance.hit_effects[constructionEffectIndex], collide.point, Quaternion.identity), 0.3f);
                SingletonForScripts<References>.Instance.ApplyCollisionEffectProps(collide.collider, "phoneBooth",9, forceValue, this.transform, "Effects/Sparks", true);
                break;
            case "Hydrant":
                // Hydrants spawn no hit effect and use the WaterFountain path instead of Sparks,
                // passing 8 rather than 9, as trees do.
                SingletonForScripts<References>.Instance.ApplyCollisionEffectProps(collide.collider, "hydrant",8, forceValue, this.transform, "Effects/WaterFountain", true);
                break;
            case "Tree":
                Destroy(Instantiate(SingletonForScripts<References>.Instance.hit_effects[constructionEffectIndex], collide.point, Quaternion.identity), 0.3f);
                SingletonForScripts<References>.Instance.ApplyCollisionEffectProps(collide.collider, "tree",8, forceValue, this.transform, "Effects/Sparks", true);
                break;
            // These tags are recognised but do nothing here.
            case "SuperVillian":
                break;
            case "Robot":
                break;
            case "TrafficCar":
                // Traffic cars get no effect or props call; the stomp attack with 3 goes through
                // the NPC detection manager.
                SingletonForScripts<References>.Instance._npcDetectionManager.AttackTarget(Constants.AttackType.STOMP, 3);
                break;
            case "Building":
                break;
            case "Enemy":
                // The push only happens when the player controller's y value is above 0.3;
                // otherwise touching an enemy does nothing.
                if (SingletonForScripts<References>.Instance._playerController.y > 0.3f)
                {
                    transform.LookAt(collide.gameObject.transform);
                    // Zeroing pitch and roll after LookAt keeps only the turn around the vertical
                    // axis, so transform.forward stays level when it is passed as the push
                    // direction.
                    transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
                    Destroy(Instantiate(SingletonForScripts<References>.Instance.hit_effects[constructionEffectIndex], collide.point, Quaternion.identity), 0.3f);
                    SingletonForScripts<References>.Instance.ApplyCollisionEffectEnemy(collide.collider, transform.forward,true);
                }
                break;
            default:
                break;
        }
    }
}
