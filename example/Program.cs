/*
 * Builds the game, runs one frame, then reads console lines until input ends or the game quits,
 * passing each line to Run. Run returns false for an unknown or malformed command, which prints
 * the usage text. Click and press advance one frame and wait advances many, while axis only sets
 * input and state only prints.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The player's part: starts the game on the engine stand-in and feeds it typed commands, one a line.
const string usage = "usage: click Component.Method [true|false] | axis NAME VALUE | press NAME | wait SECONDS | state";

GameScenes.Start();
// Lets the boot scripts run Start, and lets a scene load asked for in that frame happen, before
// the first prompt.
Engine.Frame();
System.Console.WriteLine(usage);
string line;
while (!Engine.quitting && (line = System.Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
    try
    {
        if (!Run(words)) System.Console.WriteLine(usage);
    }
    catch (System.Exception e)
    {
        // As Unity's console does, a script's exception is shown and the game goes on.
        System.Console.WriteLine(e);
    }
}

static bool Run(string[] w)
{
    switch (w.FirstOrDefault())
    {
        case "click" when w.Length >= 2 && w[1].Contains('.'):
            // A menu button or toggle on the GameManager object, then the frame it happens in.
            string[] target = w[1].Split('.');
            // An unknown type name falls back to typeof(void), which matches no component, so the
            // command gets the usage text.
            Component component = GameObject.FindGameObjectWithTag("GameManager").GetComponent(typeof(GameManager).Assembly.GetType(target[0]) ?? typeof(void));
            var method = component?.GetType().GetMethod(target[1]);
            if (method == null) return false;
            // A third word is parsed as the method's one bool argument; a word other than true or
            // false throws FormatException, which the loop's catch prints.
            method.Invoke(component, w.Length > 2 ? new object[] { bool.Parse(w[2]) } : null);
            Engine.Frame();
            return true;
        case "axis" when w.Length == 3 && float.TryParse(w[2], out float value):
            Input.SetAxis(w[1], value);
            return true;
        case "press" when w.Length == 2:
            Input.Press(w[1]);
            Engine.Frame();
            return true;
        case "wait" when w.Length == 2 && float.TryParse(w[1], out float seconds):
            // Runs seconds / 0.02 frames, rounded: wait 1 runs 50.
            Engine.Run(seconds);
            return true;
        case "state":
            PrintState();
            return true;
        default:
            return false;
    }
}

static void PrintState()
{
    string Show(string name) => GameObject.Find(name)?.GetComponent<Text>().text;
    System.Console.WriteLine($"scene {SceneManager.GetActiveScene().name}");
    if (GameObject.Find("Timer"))
        System.Console.WriteLine($"{Show("TextScoreRed")} | {Show("TextScoreBlue")} | timer {Show("Minutes")}:{Show("Seconds")}");
    if (GameObject.Find("TextScoreEndGame"))
        System.Console.WriteLine($"end screen: {Show("TextScoreEndGame").Replace("\n", "/")}");
    foreach (Character mage in Object.FindObjectsOfType<Character>())
        System.Console.WriteLine($"mage {mage.transform.position} {mage.GetComponent<TeamPlayer>().colorTeam} speed {mage.speed}" +
            $" boost {mage.bonusSpeedActivated} negative {mage.bonusNegativectivated} smoke {mage.bonusSmokeActivated}");
    foreach (GameObject chicken in GameObject.FindGameObjectsWithTag("Bot"))
        System.Console.WriteLine(chicken.GetComponent<ChickenTeam>() is ChickenTeam team
            ? $"chicken {chicken.transform.position} {team.ColorTeam}"
            : $"golden {chicken.transform.position} {chicken.name}");
}
