/*
 * While enabled, forwards the pointer entering this area to CamManager.SetCamera with its id (0
 * up, 1 down, 2 left, 3 right).
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseArea : MonoBehaviour, IPointerEnterHandler
{
    public int id;
    public CamManager cManager;

    bool isEnabled;

    void Awake()
    {
        isEnabled = true;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isEnabled)
        {
            cManager.SetCamera(id, this);
        }

    }

    public void SetEnabled()
    {
        isEnabled = true;
    }

    public void SetDisabled()
    {
        isEnabled = false;
    }

}
