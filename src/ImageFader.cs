/*
 * Pulses the assigned image's alpha forever: a coroutine started in Start fades it in over one
 * second, then out over one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageFader : MonoBehaviour {

    public Image img;
   
    void Start () {
        StartCoroutine(Fade());  
    }

    IEnumerator Fade()
    {
        while (true)
        {
            img.CrossFadeAlpha(1, 1, false);
            yield return new WaitForSeconds(1f);
            img.CrossFadeAlpha(0, 1, false);
            yield return new WaitForSeconds(1f);
        }
    }
}
