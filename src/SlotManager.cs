/*
 * Handles one socket: plugging a jack in, judging whether it is the right one, and sending it back
 * out. CamManager calls JackAttach when a dragged jack reaches the slot. A correct jack is
 * reported to GameManager; a wrong one can be pulled out by clicking the slot. RemoveAll restores
 * both lights and frees the slot in GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotManager : MonoBehaviour
{
    public int id;
    public int tipo;
    public bool isRing;
    public AudioClip jackplug;
    public AudioClip jackunplug;
    public AudioSource jackIn;
    public MeshRenderer slotSpiaRenderer;
    public Material spiaSpenta;
    public Material spiaAccesa;
    public Material spiaInUso;
    public Material spiaConnessa;

    Vector3 resetPos;

    JackManager myJack;

    bool isCorrectJack;

    Vector3 rotPos = new Vector3(90,0,-90);
    Vector3 resetRot = new Vector3(0, 0, -90);


    public void JackAttach(JackManager jMan, Vector3 orgPos)
    {
        jackIn.clip = jackplug;
        jackIn.Play();
        
        // The position the jack returns to when unplugged: CamManager's pick-up point.
        resetPos = orgPos;
        myJack = jMan;
        myJack.trn.position = transform.position;
        myJack.trn.eulerAngles = rotPos;
        ConnectSlot();
        myJack.ConnectJack();
        // A plug is correct only if the jack is on the slot's side and was rung for this slot's
        // index.
        if(jMan.tipo == tipo && jMan.slotDest == id)
        {
                isCorrectJack = true;
                GameManager.GM.SlotActive(this);
        }
        else
        {
            isCorrectJack = false;
        }
    }

    public void RingSlot()
    {
        isRing = true;
        slotSpiaRenderer.material = spiaAccesa;
    }

    public void ConnectSlot()
    {
        slotSpiaRenderer.material = spiaConnessa;
    }

    public void UseSlot()
    {
        slotSpiaRenderer.material = spiaInUso;
        myJack.UseJack();
    }

    public void OffSlot()
    {
        slotSpiaRenderer.material = spiaSpenta;
    }

    public void NomoreRing()
    {
        isRing = false;
    }

    public void RemoveJack()
    {
        isCorrectJack = false;
    }

    /// <summary>
    /// A click removes only a wrong jack; a correct one stays in until the dialogue segment ends.
    /// </summary>
    public void OnMouseDown()
    {
        if (!isCorrectJack)
        {
            RemoveAll();
        }
    }

    public void RemoveAll()
    {
        // Unity's object test: false when no jack is held or the jack was destroyed.
        if (myJack)
        {
            jackIn.clip = jackunplug;
            jackIn.Play();

            myJack.trn.position = resetPos;
            myJack.trn.eulerAngles = resetRot;
            // Turns back on the collider that CamManager switched off at pick-up, so the jack can
            // be grabbed again.
            myJack.trn.GetComponent<Collider>().enabled = true;
            if (isRing)
            {
                RingSlot();
            }
            else
            {
                OffSlot();
            }
            if (myJack.isRing)
            {
                myJack.RingJack(myJack.slotDest);
            }
            else
            {
                myJack.OffJack();
            }
            myJack = null;
            // GameManager acts only if this slot was counted as connected.
            GameManager.GM.RemoveSlot(this);
        }
    }


}
