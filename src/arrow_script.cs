/*
 * Turns its object to face arrow_target each frame, after the updates.
 */
using UnityEngine;

public class arrow_script : MonoBehaviour
{
    public Vector3 arrow_target;

    void LateUpdate()
    {
        transform.LookAt(arrow_target);
    }
}
