// Plays the script host's part: creates SonicScript on the stand-in's world, then runs one frame
// for each line typed, holding the controls and keys that the line names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GameHost;
using GTA;
using GTA.Math;

public static class Program
{
    public static void Main()
    {
        // The game folder is the build output, which holds scripts/DraculaSounds.
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        // The script plays sounds by Windows paths; where '\' is no separator, Mono's SoundPlayer
        // finds only a file whose name is that whole path.
        if (Path.DirectorySeparatorChar != '\\')
            foreach (string sound in Directory.GetFiles(Path.Combine("scripts", "DraculaSounds")))
                File.Copy(sound, sound.Replace(Path.DirectorySeparatorChar, '\\'), true);

        Host.LoadScripts(typeof(SonicScript).Assembly);
        int shown = 0;
        string line;
        do
        {
            foreach (string entry in Host.Log.Skip(shown))
                Console.WriteLine("  " + entry);
            shown = Host.Log.Count;
            line = Console.ReadLine();
            if (line != null)
                Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }
        while (line != null);

        foreach (Entity entity in Host.AllEntities)
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "{0}: position {1} velocity {2} health {3} ragdoll {4} on fire {5} attached {6} visible {7}",
                entity, entity.Position, entity.Velocity, (entity as Ped)?.Health, (entity as Ped)?.IsRagdoll,
                entity.IsOnFire, entity.IsAttached, entity.IsVisible));
    }

    private static void Run(string[] words)
    {
        if (words.Length == 2 && words[0] == "ground")
        {
            Host.GroundZ = Number(words[1]);
            return;
        }
        if (words.Length == 4 && new[] { "player", "ped", "car", "aim" }.Contains(words[0]))
        {
            var at = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
            if (words[0] == "player")
                Host.Player.Position = at;
            else if (words[0] == "ped")
                Host.PlacePed(at);
            else if (words[0] == "car")
                Host.PlaceVehicle(at);
            else
                Host.Aim(at);
            return;
        }
        Console.WriteLine("frame: " + string.Join(" ", words));
        var held = new List<Enum>();
        foreach (string word in words)
        {
            if (Enum.IsDefined(typeof(GTA.Control), word))
                held.Add((GTA.Control)Enum.Parse(typeof(GTA.Control), word));
            else if (Enum.IsDefined(typeof(Keys), word))
                held.Add((Keys)Enum.Parse(typeof(Keys), word));
            else
                Console.WriteLine("unknown control or key: " + word);
        }
        Host.RunFrame(held.ToArray());
    }

    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
}
