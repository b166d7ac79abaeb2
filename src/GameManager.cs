/*
 * Runs the switchboard rounds. It numbers slots and jacks, then makes a random pair of jacks and
 * slots ring, one on each side. When both correct slots report in, it plays a stretch of dialogue
 * and then unplugs everything. Slots call SlotActive when a correct jack goes in and RemoveSlot
 * when one comes out; once connectedSlots empties, the next CallArrive is scheduled one second
 * later. StartDialogo resumes from currentDialogo each time, so successive conversations play
 * successive segments of dialoghi, split by entries with stop set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake and used by SlotManager; with several instances, the last one to wake is
    /// kept.
    /// </summary>
    public static GameManager GM;

    public Text testoNpc;
    public Text testoPlayer;

    public Image leftSprite;
    public Image rightSprite;
    public Image mainSprite;
    public Image mainSpriteR;

    public AudioSource suoneria;
    public AudioClip suoneriaClip;

    public SlotManager[] rSlots;
    public SlotManager[] lSlots;

    public JackManager[] rJacks;
    public JackManager[] lJacks;

    public Sprite[] personaggi;

    /// <summary>
    /// Slots holding a correct jack for the current call; the conversation starts when this list
    /// reaches two.
    /// </summary>
    [HideInInspector] public List<SlotManager> connectedSlots = new List<SlotManager>();

    List<SlotManager> callingSlots = new List<SlotManager>();

    /// <summary>
    /// One dialogue line. attore indexes personaggi: 0 or 1 is shown in the main portraits with its
    /// text in testoPlayer, while higher values use the side portraits and testoNpc. leftIcon picks
    /// the side, delay is the number of seconds before moving on, and stop ends the current
    /// segment.
    /// </summary>
    [System.Serializable]
    public class Diago
    {
        public int attore;
        public float delay;
        public bool stop;
        public bool leftIcon;
        public string testo;
    }

    public Diago[] dialoghi;

    int ranJackL;
    int ranJackR;
    int ranSlotL;
    int ranSlotR;

    int currentDialogo;

    bool noClick = false;

    void Awake()
    {
        GM = this;
    }

    void Start()
    {
        // Ids follow array order and tipo marks the side (0 left, 1 right); SlotManager compares
        // both with a jack's values to decide whether a plug is correct.
        for (int i = 0; i < lSlots.Length; i++)
        {
            lSlots[i].id = i;
            lSlots[i].tipo = 0;
        }

        for (int i = 0; i < rSlots.Length; i++)
        {
            rSlots[i].id = i;
            rSlots[i].tipo = 1;
        }

        for (int i = 0; i < lJacks.Length; i++)
        {
            lJacks[i].id = i;
            lJacks[i].tipo = 0;
        }

        for (int i = 0; i < rJacks.Length; i++)
        {
            rJacks[i].id = i;
            rJacks[i].tipo = 1;

        }

        currentDialogo = 0;

        leftSprite.sprite = null;
        leftSprite.enabled = false;
        rightSprite.sprite = null;
        rightSprite.enabled = false;

        mainSprite.sprite = null;
        mainSprite.enabled = false;
        mainSpriteR.sprite = null;
        mainSpriteR.enabled = false;

        testoNpc.text = string.Empty;
        testoPlayer.text = string.Empty;

        // The first call rings one second after start.
        Invoke("CallArrive", 1f);
    }

    /// <summary>
    /// Duplicates are ignored. Reaching exactly two entries stops the ringtone, switches both slots
    /// and their jacks to the in-use light and starts the next dialogue segment.
    /// </summary>
    public void SlotActive(SlotManager slot)
    {
        if (!connectedSlots.Contains(slot))
        {
            connectedSlots.Add(slot);

            if (connectedSlots.Count == 2)
            {
                suoneria.Stop();

                for (int i = 0; i < 2; i++)
                {
                    connectedSlots[i].UseSlot();
                }
                noClick = true;
                StartCoroutine("StartDialogo");

            }
        }
    }

    public void RemoveSlot(SlotManager slot)
    {
        if (connectedSlots.Contains(slot))
        {
            connectedSlots.Remove(slot);
            // Clears the slot's ringing flag and light, so a slot that has been unplugged no
            // longer rings.
            slot.NomoreRing();
            slot.OffSlot();

            if (connectedSlots.Count == 0)
            {
                Invoke("CallArrive", 1f);
            }
        }

    }

    void CallArrive()
    {
        callingSlots.Clear();
        suoneria.clip = suoneriaClip;
        suoneria.Play();

        // The cast applies before the multiply, so a Time.time of 3.7 gives the seed 15000.
        Random.InitState((int)Time.time*5000);

        int jackL = Random.Range(0, lJacks.Length);

        int jackR = Random.Range(0, rJacks.Length);

        int slotL = Random.Range(0, lSlots.Length);

        int slotR = Random.Range(0, rSlots.Length);

        // Each jack is told the index of the slot on its own side that it must reach; jack and
        // slot are picked independently.
        lJacks[jackL].RingJack(slotL);
        rJacks[jackR].RingJack(slotR);

        lSlots[slotL].RingSlot();
        rSlots[slotR].RingSlot();
    }

    IEnumerator StartDialogo()
    {
        // currentDialogo persists between runs, so each run continues where the last one stopped;
        // once it reaches the end, later runs show nothing.
        while (currentDialogo < dialoghi.Length)
        {
            if (dialoghi[currentDialogo].attore <= 1)
            {
                rightSprite.sprite = null;
                rightSprite.enabled = false;
                leftSprite.sprite = null;
                leftSprite.enabled = false;

                if (dialoghi[currentDialogo].leftIcon)
                {
                    mainSprite.sprite = personaggi[dialoghi[currentDialogo].attore];
                    mainSprite.enabled = true;

                    mainSpriteR.sprite = null;
                    mainSpriteR.enabled = false;
                }
                else
                {
                    mainSpriteR.sprite = personaggi[dialoghi[currentDialogo].attore];
                    mainSpriteR.enabled = true;

                    mainSprite.sprite = null;
                    mainSprite.enabled = false;
                }

                testoPlayer.text = dialoghi[currentDialogo].testo;
                testoNpc.text = string.Empty;
            }
            else
            {
                mainSprite.sprite = null;
                mainSprite.enabled = false;

                mainSpriteR.sprite = null;
                mainSpriteR.enabled = false;

                if (dialoghi[currentDialogo].leftIcon)
                {
                    leftSprite.sprite = personaggi[dialoghi[currentDialogo].attore];
                    leftSprite.enabled = true;
                    rightSprite.sprite = null;
                    rightSprite.enabled = false;
                }
                else
                {
                    leftSprite.sprite = null;
                    leftSprite.enabled = false;

                    rightSprite.sprite = personaggi[dialoghi[currentDialogo].attore];
                    rightSprite.enabled = true;
                }
                testoPlayer.text = string.Empty;
                testoNpc.text = dialoghi[currentDialogo].testo;
            }

            // The line stays on screen for delay seconds before advancing.
            yield return new WaitForSeconds(dialoghi[currentDialogo].delay);
            if (!dialoghi[currentDialogo].stop)
            {
                currentDialogo++;
            }
            else
            {
                // Steps past the stop entry so the next run starts with the following line.
                currentDialogo++;

                for (int i = 0; i < lSlots.Length; i++)
                {
                    // RemoveAll unplugs the jack, relights it if it is still ringing and calls
                    // RemoveSlot; removing the last connected slot schedules the next call.
                    lSlots[i].RemoveJack();
                    lSlots[i].RemoveAll();
                }
                for (int i = 0; i < rSlots.Length; i++)
                {
                    rSlots[i].RemoveJack();
                    rSlots[i].RemoveAll();
                }

                for (int i = 0; i < lJacks.Length; i++)
                {
                    // Runs after the unplugging so every jack ends up unflagged and dark,
                    // overriding any ringing light that RemoveAll restored.
                    lJacks[i].OffJack();
                }

                for (int i = 0; i < rJacks.Length; i++)
                {
                    rJacks[i].OffJack();
                }

                leftSprite.sprite = null;
                leftSprite.enabled = false;
                rightSprite.sprite = null;
                rightSprite.enabled = false;

                mainSprite.sprite = null;
                mainSprite.enabled = false;
                mainSpriteR.sprite = null;
                mainSpriteR.enabled = false;

                testoNpc.text = string.Empty;
                testoPlayer.text = string.Empty;

                yield return new WaitForEndOfFrame();

                break;
            }

        }
        yield return new WaitForEndOfFrame();

    }


}
