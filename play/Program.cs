// The start: builds the scene, then reads one command a line from standard input and prints one
// HUD line after each. A, D, Space, T, Y, U press that key; "wait N" runs N seconds of frames; any
// other word is a button, sent to the object that holds Game_Play and Gui_.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Load();
        Console.WriteLine(Hud());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) { continue; }
            Command(line);
            Console.WriteLine(Hud());
        }
    }

    public static void Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            Engine.Run(seconds);
            return;
        }
        if (Enum.IsDefined(typeof(KeyCode), words[0])) { Input.Press(Enum.Parse<KeyCode>(words[0])); }
        else { Game_Play.gp.gameObject.SendMessage(words[0]); }
        Engine.Step();
    }

    public static string Hud()
    {
        Gui_ ui = Game_Play.gp.UI;
        GameObject page = OpenPage_.op.page;
        string open = page == null ? "none" : page.name;
        for (int i = 0; page != null && i < page.transform.childCount; i++)
        {
            UILabel label = page.transform.GetChild(i).GetComponent<UILabel>();
            if (label != null) { open += " \"" + label.text + "\""; }
        }
        return string.Format(CultureInfo.InvariantCulture,
            "point {0} {1} | HP {2:F2} | speed bar {3:F2} | coins {4} | lane {5} | speed {6:F1} | {7} | fog {8} | page {9}",
            ui._ui_LabelPoint.text, ui._ui_LabelPoint.color.Equals(Color.yellow) ? "yellow" : "white", ui._ui_BarHp.fillAmount,
            ui._ui_BarSpeed.fillAmount, ui._ui_BarCoin.text, Game_Play.gp.MC.DirMove, Game_Play.gp.speed,
            ui.cam1.activeSelf ? "cam1" : "cam2", RenderSettings.fogColor, open);
    }
}
