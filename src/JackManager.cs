/*
 * Holds a jack's side (tipo), index, ringing destination and indicator light; GameManager rings
 * it, SlotManager connects and unplugs it, and each call swaps the renderer's material.
 */
using UnityEngine;

public class JackManager : MonoBehaviour
{
    public int id;
    public int tipo;
    public int slotDest;
    public bool isRing;
    public MeshRenderer jackSpiaRenderer;
    public Material spiaSpenta;
    public Material spiaAccesa;
    public Material spiaInUso;
    public Material spiaConnessa;

    /// <summary>
    /// Cached in Awake; SlotManager moves the jack through it.
    /// </summary>
    public Transform trn;

    void Awake()
    {
        trn = transform;
    }

    public void RingJack(int dest)
    {
        slotDest = dest;
        isRing = true;
        jackSpiaRenderer.material = spiaAccesa;
    }

    public void ConnectJack()
    {
        jackSpiaRenderer.material = spiaConnessa;

    }
    public void UseJack()
    {
        jackSpiaRenderer.material = spiaInUso;

    }

    public void OffJack()
    {
        // No slot has the id -1, so an unrung jack never counts as a correct plug.
        slotDest = -1;
        isRing = false;
        jackSpiaRenderer.material = spiaSpenta;

    }
}
