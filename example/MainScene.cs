// The start's scene "main", built in code as the inspector would wire it; the art is blank.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class MainScene
{
    /// <summary>
    /// Shared by every slot and jack light. A light's state is read back by material name, as
    /// Program.Print and the tests do, so these four names must stay distinct.
    /// </summary>
    static Material spenta = new Material { name = "spenta" };
    static Material accesa = new Material { name = "accesa" };
    static Material inUso = new Material { name = "in uso" };
    static Material connessa = new Material { name = "connessa" };

    public static void Register()
    {
        // LoadScene clears the engine and then calls the entry stored here, so Register must run
        // before "main" is loaded. Calling it again only overwrites the same entry.
        SceneManager.scenes["main"] = Build;
    }

    static void Build()
    {
        Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
        // With the identity rotation the camera looks along +z, so the parts at z 0 sit 10 units
        // ahead. For example, the slot at (0.5, 1, 0) lands near screen pixel (426, 352) on the
        // 800 by 600 screen with a 60 degree view.
        cam.transform.position = new Vector3(0, 0, -10);
        Transform target = new GameObject("CamTarget").transform;
        cam.gameObject.AddComponent<SmoothLookAt>().target = target;

        CamManager cManager = new GameObject("CamManager").AddComponent<CamManager>();
        cManager.camTarget = target;
        // These corners bound the camera target. The tests expect the right strip to bring it to x
        // 2 and the bottom strip to y -1.5, the values of these corners.
        cManager.minTargetPos = new Vector3(-2, -1.5f, 0);
        cManager.maxTargetPos = new Vector3(2, 1.5f, 0);

        // Edge strips 40 pixels wide: 0 up, 1 down, 2 left, 3 right.
        float[,] strips = { { 0, 560, 800, 600 }, { 0, 0, 800, 40 }, { 0, 0, 40, 600 }, { 760, 0, 800, 600 } };
        // Each strip's RectTransform replaces the plain Transform, and Engine.Pointer scans for
        // RectTransforms. Where strips overlap, the one created later wins, so pixel (10, 10),
        // inside both the bottom and the left strip, counts as left (id 2).
        for (int i = 0; i < 4; i++)
        {
            GameObject strip = new GameObject("MouseArea" + i);
            RectTransform rect = strip.AddComponent<RectTransform>();
            rect.offsetMin = new Vector2(strips[i, 0], strips[i, 1]);
            rect.offsetMax = new Vector2(strips[i, 2], strips[i, 3]);
            MouseArea area = strip.AddComponent<MouseArea>();
            area.id = i;
            area.cManager = cManager;
        }

        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.testoNpc = new GameObject("TestoNpc").AddComponent<Text>();
        gm.testoPlayer = new GameObject("TestoPlayer").AddComponent<Text>();
        gm.leftSprite = new GameObject("LeftSprite").AddComponent<Image>();
        gm.rightSprite = new GameObject("RightSprite").AddComponent<Image>();
        gm.mainSprite = new GameObject("MainSprite").AddComponent<Image>();
        gm.mainSpriteR = new GameObject("MainSpriteR").AddComponent<Image>();
        gm.suoneria = gm.gameObject.AddComponent<AudioSource>();
        gm.suoneria.loop = true;
        gm.suoneriaClip = new AudioClip { name = "suoneria", length = 2 };
        gm.personaggi = new[] { new Sprite { name = "operatore" }, new Sprite { name = "operatrice" },
            new Sprite { name = "dottore" }, new Sprite { name = "sindaco" } };

        // Two calls: actors 0-1 are the player, 2+ the callers.
        gm.dialoghi = new[]
        {
            Line(2, true, false, "Pronto? Mi passi il dottore, per favore."),
            Line(0, false, true, "Glielo passo subito."),
            Line(3, false, false, "Centralino? Cerco il sindaco."),
            Line(1, true, true, "Attenda in linea, prego."),
        };

        // The board behind slots and jacks, so a drag has a surface.
        GameObject board = new GameObject("Board");
        // The board sits at z 0.5, behind the parts whose 0.6 boxes span z -0.3 to 0.3. A ray over
        // a part hits the part first (about 9.7 units away against about 10.45 for the board), and
        // a ray elsewhere can land on the board.
        board.transform.position = new Vector3(0, 0, 0.5f);
        board.AddComponent<Collider>().size = new Vector3(20, 12, 0.1f);

        gm.lSlots = new SlotManager[4];
        gm.rSlots = new SlotManager[4];
        gm.lJacks = new JackManager[4];
        gm.rJacks = new JackManager[4];
        for (int i = 0; i < 4; i++)
        {
            // Slots form the upper row at y 1 and jacks the lower row at y -1.5. The left side
            // uses x -3.5 to -0.5 and the right x 0.5 to 3.5, so a slot and a jack with the same
            // index on one side share a column.
            gm.lSlots[i] = Slot("SlotL" + i, new Vector3(i - 3.5f, 1, 0));
            gm.rSlots[i] = Slot("SlotR" + i, new Vector3(i + 0.5f, 1, 0));
            gm.lJacks[i] = Jack("JackL" + i, new Vector3(i - 3.5f, -1.5f, 0));
            gm.rJacks[i] = Jack("JackR" + i, new Vector3(i + 0.5f, -1.5f, 0));
        }
    }

    static GameManager.Diago Line(int attore, bool leftIcon, bool stop, string testo)
    {
        // The delay is 2 for every entry. A true stop marks the last line of a call, so the four
        // entries make two calls of two lines each.
        return new GameManager.Diago { attore = attore, delay = 2, leftIcon = leftIcon, stop = stop, testo = testo };
    }

    static GameObject Part(string name, string tag, Vector3 position)
    {
        GameObject part = new GameObject(name);
        part.tag = tag;
        part.transform.position = position;
        // The 0.6 cube collider is what raycasts hit, and this AudioSource is the one Slot and
        // Jack fetch with GetComponent.
        part.AddComponent<Collider>().size = new Vector3(0.6f, 0.6f, 0.6f);
        part.AddComponent<AudioSource>();
        part.AddComponent<MeshRenderer>().material = spenta;
        return part;
    }

    static SlotManager Slot(string name, Vector3 position)
    {
        SlotManager slot = Part(name, "Slot", position).AddComponent<SlotManager>();
        slot.jackIn = slot.GetComponent<AudioSource>();
        slot.jackplug = new AudioClip { name = "jackplug", length = 0.5f };
        slot.jackunplug = new AudioClip { name = "jackunplug", length = 0.5f };
        slot.slotSpiaRenderer = slot.GetComponent<MeshRenderer>();
        slot.spiaSpenta = spenta;
        slot.spiaAccesa = accesa;
        slot.spiaInUso = inUso;
        slot.spiaConnessa = connessa;
        return slot;
    }

    static JackManager Jack(string name, Vector3 position)
    {
        JackManager jack = Part(name, "Jack", position).AddComponent<JackManager>();
        AudioSource cable = jack.GetComponent<AudioSource>();
        cable.clip = new AudioClip { name = "cavo", length = 1 };
        cable.loop = true;
        jack.jackSpiaRenderer = jack.GetComponent<MeshRenderer>();
        jack.spiaSpenta = spenta;
        jack.spiaAccesa = accesa;
        jack.spiaInUso = inUso;
        jack.spiaConnessa = connessa;
        // This stays -1 until a call sets a destination, and using it as a slot index before that
        // would throw.
        jack.slotDest = -1;
        return jack;
    }
}
