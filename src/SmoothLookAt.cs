/*
 * Turns this object toward target in LateUpdate, after movement made in Update, either easing in
 * or snapping.
 */
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
    public Transform target;
    Transform _myTransform;
    public float damping = 6.0f;
    public bool smooth = true;
    public float minDistance = 10.0f;
    float alpha = 1;

    void Awake()
    {
        _myTransform = transform;
    }

    void LateUpdate()
    {
        if (target)
        {
            if (smooth)
            {
                //with easing
                Quaternion rotation = Quaternion.LookRotation(target.position - _myTransform.position);
                // Slerps by Time.deltaTime * damping each frame; with damping 6 at 60 fps, that
                // covers about a tenth of the remaining angle per frame.
                _myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, rotation, Time.deltaTime * damping);
            }
            else {
                // Snaps so that the object's back axis (-forward) points at the target.
                _myTransform.rotation = Quaternion.FromToRotation(-Vector3.forward, (target.position - _myTransform.position).normalized);
                float dist = Vector3.Distance(target.position, _myTransform.position);
                // alpha eases toward 0 inside minDistance and toward 1 outside it, at a rate of
                // deltaTime * 2.
                if (dist < minDistance)
                {
                    alpha = Mathf.Lerp(alpha, 0, Time.deltaTime * 2f);
                }
                else
                {
                    alpha = Mathf.Lerp(alpha, 1, Time.deltaTime * 2f);
                }
            }
        }
    }
}
