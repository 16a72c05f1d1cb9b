/*
 * Destroys its own object m_TimeOut seconds after Awake. If m_DetachChildren is set, the children
 * are detached first so they survive.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class TimedObjectDestructor : MonoBehaviour
    {
        [SerializeField] private bool m_DetachChildren;
        [SerializeField] private float m_TimeOut = 1.0f;

        private void Awake()
        {
            // Invoke finds the method by its name string, so renaming DestroyNow would stop the
            // destruction.
            Invoke("DestroyNow", m_TimeOut);
        }


        private void DestroyNow()
        {
            if (m_DetachChildren)
            {
                transform.DetachChildren();
            }
            DestroyObject(gameObject);
        }
    }
}
