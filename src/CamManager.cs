/*
 * Drives camera panning and jack dragging. Pointer entries from MouseArea call SetCamera, which
 * steps camTarget between the min, default and max positions on each axis. While Fire1 is held,
 * Update casts a ray from the mouse, picks up an object tagged Jack and drags it over whatever
 * surface lies behind it. When the ray reaches a Slot, the jack is handed to that SlotManager.
 * Releasing Fire1 first sends the jack back to where it was picked up; the drag state in isHit,
 * hitTrn, offset and defJackPos is cleared on attach or on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamManager : MonoBehaviour
{
    [Tooltip("il target osservato dalla camera")]
    public Transform camTarget;
    [Tooltip("valore minimo della view port 0-1")]
    public Vector2 minLim;
    [Tooltip("valore minimo della view port 0-1")]
    public Vector2 maxLim;
    [Tooltip("valore minimo del camTarget")]
    public Vector3 minTargetPos;
    [Tooltip("valore massimo del camTarget")]
    public Vector3 maxTargetPos;
    [Tooltip("valore default del camTarget")]
    public Vector3 defTargetPos;
    [Tooltip("valore z del camTarget")]
    public float zTargetPos;

    /// <summary>
    /// Shared by the pick-up and drag steps of Update; the second raycast during pick-up overwrites
    /// it.
    /// </summary>
    RaycastHit hit;
    Ray ray;

    bool isHit;
    bool isOutView;

    /// <summary>
    /// At most one of isUp and isDown is set, and at most one of isLeft and isRight; when neither
    /// flag of a pair is set, that axis is at its default.
    /// </summary>
    bool isLeft;
    bool isRight;
    bool isUp;
    bool isDown;

    Transform hitTrn;
    Transform camTrn;

    AudioSource jackCable;

    Vector3 offset;
    Vector3 newTargetPos;

    Vector3 defJackPos;

    Vector2 mPos;
    Vector2 wPos;

    void Awake()
    {
        isHit = false;
        isOutView = false;

        isLeft = false;
        isRight = false;
        isUp = false;
        isDown = false;

        camTrn = Camera.main.transform;

        // The target starts at defTargetPos with z forced to zTargetPos, as every later placement
        // also does.
        newTargetPos = defTargetPos;
        newTargetPos.z = zTargetPos;
        camTarget.position = newTargetPos;
    }

    /// <summary>
    /// Moves the target one step along an axis: from default out to the entered edge, or from the
    /// opposite edge back to default, while entering an edge already reached does nothing. Example:
    /// with isUp set, two calls with val 1 take y from max to default and then to min. Other values
    /// of val just reapply the current position.
    /// </summary>
    public void SetCamera(int val, MouseArea mArea)
    {
        switch (val)
        {
            case 0: //up
                if (!isUp && !isDown)
                {
                    newTargetPos.y = maxTargetPos.y;
                    isUp = true;
                }
                else if (isDown)
                {
                    newTargetPos.y = defTargetPos.y;
                    isDown = false;
                }

                break;
            case 1: //down
                if (!isDown && !isUp)
                {
                    newTargetPos.y = minTargetPos.y;
                    isDown = true;
                }
                else if (isUp)
                {
                    newTargetPos.y = defTargetPos.y;
                    isUp = false;
                }

                break;
            case 2: //left
                if (!isLeft && !isRight)
                {
                    newTargetPos.x = minTargetPos.x;
                    isLeft = true;
                }
                else if (isRight)
                {
                    newTargetPos.x = defTargetPos.x;
                    isRight = false;
                }

                break;
            case 3: //right
                if (!isRight && !isLeft)
                {
                    newTargetPos.x = maxTargetPos.x;
                    isRight = true;
                }
                else if (isLeft)
                {
                    newTargetPos.x = defTargetPos.x;
                    isLeft = false;
                }
                break;
        }
        newTargetPos.z = zTargetPos;
        camTarget.position = newTargetPos;
    }

    void Update()
    {
        mPos = Input.mousePosition;
        wPos = Camera.main.ScreenToViewportPoint(mPos);

        if (Input.GetButton("Fire1"))
        {
            // Each frame the button is held, this ray decides both the pick-up and where a dragged
            // jack goes.
            ray = Camera.main.ScreenPointToRay(mPos);
            Physics.Raycast(ray, out hit);

            if (!isHit && hit.transform != null && hit.transform.CompareTag("Jack"))
            {
                isHit = true;
                hitTrn = hit.transform;
                // With its collider off, the jack no longer blocks the ray, so the next raycast
                // reaches the surface or slot behind it.
                hitTrn.GetComponent<Collider>().enabled = false;
                jackCable = hitTrn.GetComponent<AudioSource>();
                if (jackCable != null)
                {
                    jackCable.Play();
                }
                // Cast again now that the collider is off; offset keeps the jack's distance from
                // that surface point so it does not jump to the cursor.
                Physics.Raycast(ray, out hit);
                offset = hitTrn.position - hit.point;
                // Where the jack returns on release; it is also passed to the slot as the jack's
                // return position.
                defJackPos = hitTrn.position;

            }

            // Also runs in the same frame as pick-up, using the second hit.
            if (isHit && hitTrn != null && hit.transform != null)
            {
                if (hit.transform.CompareTag("Slot"))
                {
                    SlotManager sMan = hit.transform.GetComponent<SlotManager>();
                    // The collider stays disabled here; SlotManager.RemoveAll turns it back on
                    // when the jack is unplugged.
                    sMan.JackAttach(hitTrn.GetComponent<JackManager>(), defJackPos);

                    hitTrn = null;
                    isHit = false;
                    if (jackCable != null)
                    {
                        jackCable.Stop();
                    }
                    jackCable = null;
                }
                else
                {
                    // Keeps the pick-up offset relative to whatever surface the ray now hits.
                    hitTrn.position = hit.point + offset;
                }
            }
        }

        if(Input.GetButtonUp("Fire1"))
        {
            // Only a jack still being dragged goes back; an attached jack already had hitTrn
            // cleared.
            if(hitTrn != null)
            {
                hitTrn.GetComponent<Collider>().enabled = true;
                hitTrn.position = defJackPos;
                hitTrn = null;
                isHit = false;
                if (jackCable != null)
                {
                    jackCable.Stop();
                }
                jackCable = null;
            }
        }
    }
}
