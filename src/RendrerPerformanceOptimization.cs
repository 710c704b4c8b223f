/*
 * Turns the parent Animator and the WanderingAI on only while this object's renderer is seen by a
 * camera, using Unity's visibility callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class RendrerPerformanceOptimization : MonoBehaviour {
    MeshRenderer meshRendrer;
    SkinnedMeshRenderer skinMeshRendrer;
    Animator anim;
    WanderingAI ai;
    // Use this for initialization
    void Awake()
    {
        if (GetComponent<MeshRenderer>())
        {
            meshRendrer = GetComponent<MeshRenderer>();
        }
        else if (GetComponent<SkinnedMeshRenderer>())
        {
            skinMeshRendrer = GetComponent<SkinnedMeshRenderer>();
        }
        // The Animator may sit on a parent, so the search includes ancestors; missing components
        // stay null and are skipped.
        if (GetComponentInParent<Animator>())
        {
            anim = GetComponentInParent<Animator>();
        }

        ai = GetComponent<WanderingAI>();

        // Both start disabled until a camera first sees the renderer, when OnBecameVisible
        // re-enables them.
        OnBecameInvisible();
    }

    private void OnBecameVisible()
    {
        if (anim)
        {
            anim.enabled = true;
        }
        if (ai)
        {
            ai.enabled = true;
        }
    }
    private void OnBecameInvisible()
    {
        if (anim)
        {
            anim.enabled = false;
        }
        if (ai)
        {
            ai.enabled = false;
        }
    }
}
