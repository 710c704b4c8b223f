// Stand-in for the Exploder asset-store plug-in: breaks up (destroys) the objects tagged "Exploder" around it.
using UnityEngine;

namespace Exploder
{
    public class ExploderObject : MonoBehaviour
    {
        public bool ExplodeSelf = true;
        public float Force = 30;
        public int TargetFragments = 30;
        public float Radius = 10;
        public bool UseForceVector;

        public void ExplodeRadius()
        {
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("Exploder"))
            {
                if (go == gameObject && !ExplodeSelf)
                {
                    continue;
                }
                if (Vector3.Distance(go.transform.position, transform.position) <= Radius)
                {
                    Debug.Log("Exploder: " + go.name + " broken into " + TargetFragments + " fragments");
                    // Unlike the real plug-in, this makes no fragments and ignores Force; the
                    // object just vanishes.
                    Destroy(go);
                }
            }
        }
    }
}
