// The start: does the engine's part. Opens the menu, presses play, then feeds the mouse and runs
// frames of 0.02 s from lines on standard input, printing the screen after each wait and at the end.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        MainScene.Register();
        // This is the centre of the 800 by 600 view, inside no edge strip, so starting the game
        // pans nothing.
        Input.mousePosition = new Vector3(400, 300, 0);
        new GameObject("Menu").AddComponent<Loader>().LoadGame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The appended "0" fills a missing number, so "move 790" moves to (790, 0) and a bare
            // "wait" runs no frames. A word that is not a number throws FormatException.
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("0").ToArray();
            float[] n = word.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
            // The commands move, press and release each run one frame, so the engine sees the
            // change and GetButtonDown holds for that frame only.
            int frames = 1;
            switch (word[0])
            {
                case "move":
                    Input.mousePosition = new Vector3(n[0], n[1], 0);
                    break;
                case "press":
                case "release":
                    Input.SetButton("Fire1", word[0] == "press");
                    break;
                case "wait":
                    // The wait is rounded to whole frames: wait 1.1 runs 55 frames and wait 0.01
                    // runs none.
                    frames = (int)Math.Round(n[0] / 0.02);
                    break;
                default:
                    Console.WriteLine("lines: move X Y | press | release | wait SECONDS");
                    continue;
            }
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame(0.02f);
            }
            // Only waits print, and the end of input prints once more.
            if (word[0] == "wait")
            {
                Print();
            }
        }
        Print();
    }

    static void Print()
    {
        GameManager gm = GameManager.GM;
        Console.WriteLine($"--- time {Time.time:0.00} s, camera target {Camera.main.GetComponent<SmoothLookAt>().target.position}");
        foreach (SlotManager slot in gm.lSlots.Concat(gm.rSlots))
        {
            Console.WriteLine(Part(slot, slot.slotSpiaRenderer));
        }
        foreach (JackManager jack in gm.lJacks.Concat(gm.rJacks))
        {
            // Index 4 of the names JackL0 to JackR3 is the side letter, so a left jack bound for
            // slot 2 prints SlotL2, the name MainScene gave that slot.
            Console.WriteLine(Part(jack, jack.jackSpiaRenderer) + (jack.isRing ? $" rings toward Slot{jack.name[4]}{jack.slotDest}" : ""));
        }
        Console.WriteLine($"player: {gm.testoPlayer.text}\nnpc: {gm.testoNpc.text}");
        Image[] portraits = { gm.leftSprite, gm.rightSprite, gm.mainSprite, gm.mainSpriteR };
        Console.WriteLine("portraits: " + string.Join(", ", portraits.Where(p => p.enabled).Select(p => $"{p.name} {p.sprite.name}")));
        Console.WriteLine("sounds: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => $"{a.name} {a.clip.name}")));
    }

    static string Part(Component part, MeshRenderer light)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(part.transform.position);
        // Positions are screen pixels rounded to whole numbers, so a dragged jack shows where it
        // is now, and the light is named by its material.
        return $"{part.name,-6} at {screen.x,4:0} {screen.y,4:0}  {light.material.name}";
    }
}
