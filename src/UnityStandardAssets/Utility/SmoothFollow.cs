using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Keeps the camera distance behind and height above its target, turning with it by rotationDamping.
    /// While useCliping is set, it pulls in front of whatever blocks the view of the target.
    /// </summary>
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        public float distance = 10.0f;
        public float height = 5.0f;
        public float rotationDamping;
        public float heightDamping = 2.0f;
        public bool followTarget = true;
        public bool useCliping = true;

        void LateUpdate()
        {
            if (!target || !followTarget)
            {
                return;
            }

            float wantedRotationAngle = target.eulerAngles.y;
            float wantedHeight = target.position.y + height;
            float currentRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, wantedRotationAngle, rotationDamping * Time.deltaTime);
            float currentHeight = Mathf.Lerp(transform.position.y, wantedHeight, heightDamping * Time.deltaTime);

            Vector3 position = target.position - Quaternion.Euler(0, currentRotationAngle, 0) * Vector3.forward * distance;
            position.y = currentHeight;

            if (useCliping)
            {
                Vector3 from = target.position + Vector3.up;
                RaycastHit hit;
                if (Physics.Raycast(from, position - from, out hit, Vector3.Distance(from, position)) && !hit.transform.IsChildOf(target))
                {
                    position = hit.point;
                }
            }

            transform.position = position;
            transform.LookAt(target);
        }
    }
}
