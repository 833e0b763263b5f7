// The start: does Unity's part. It loads the MainMenu scene and runs the player loop on typed
// commands until quit, the end of input or Application.Quit.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Program
{
    static GameObject hovered;
    static Vector3? aim;

    public static void Main()
    {
        Console.WriteLine(Start());
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string output;
            try { output = Run(line); }
            catch (Exception e) when (e is FormatException || e is ArgumentException) { output = e.Message; }
            if (output != "") Console.WriteLine(output);
        }
    }

    public static string Start()
    {
        Scenes.Register();
        Engine.Load(0);
        return Report(null);
    }

    /// <summary>Runs one command, then returns what the game logged and the scene if it changed.</summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string scene = Engine.SceneName;
        if (words.Length == 0) return "";
        string name = words.Length > 1 ? words[1] : "";
        float Number(int i) => words.Length > i ? float.Parse(words[i], CultureInfo.InvariantCulture) : 0f;
        GameObject target = GameObject.Find(name);
        PointerEventData pointer = new PointerEventData { button = PointerEventData.InputButton.Left };
        switch (words[0])
        {
            case "click":
            case "hold":
                if (target == null) return "no active object " + name;
                Pointer<IPointerDownHandler>(target, h => h.OnPointerDown(pointer));
                Wait(Number(2));
                Pointer<IPointerUpHandler>(target, h => h.OnPointerUp(pointer));
                Pointer<IPointerClickHandler>(target, h => h.OnPointerClick(pointer));
                break;
            case "hover":
                if (target == null) return "no active object " + name;
                if (hovered != null) Pointer<IPointerExitHandler>(hovered, h => h.OnPointerExit(pointer));
                hovered = target;
                Pointer<IPointerEnterHandler>(target, h => h.OnPointerEnter(pointer));
                break;
            case "slide":
                if (target?.GetComponent<Slider>() == null) return "no active slider " + name;
                Engine.Safely(() => target.GetComponent<Slider>().value = Number(2));
                break;
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(name, true);
                Input.Press(key);
                Engine.Frame();
                Wait(Number(2));
                Input.Release(key);
                break;
            case "aim":
                aim = new Vector3(Number(1), Number(2), 0);
                break;
            case "wait":
                Wait(Number(1));
                break;
            case "show":
            case "map":
                break;
            default:
                return "commands: click NAME, hold NAME SECONDS, hover NAME, slide NAME VALUE, key KEY [SECONDS], aim X Y, wait SECONDS, show, map, quit";
        }
        Engine.Frame();
        return ((words[0] == "show" ? Show() : words[0] == "map" ? Map() : "") + Report(scene)).TrimEnd();
    }

    static void Pointer<T>(GameObject target, Action<T> handle)
    {
        foreach (T handler in target.GetComponents<T>()) Engine.Safely(() => handle(handler));
    }

    static void Wait(float seconds)
    {
        for (float waited = 0; waited < seconds - 1e-4f && !Engine.QuitRequested; waited += 1f / Engine.FrameRate)
        {
            if (aim.HasValue) Input.Aim(aim.Value);
            Engine.Frame();
        }
        if (aim.HasValue) Input.Aim(aim.Value);
    }

    static string Report(string sceneBefore)
    {
        StringBuilder text = new StringBuilder();
        foreach (string entry in Engine.Log) text.AppendLine(entry);
        Engine.Log.Clear();
        if (sceneBefore != Engine.SceneName) text.AppendLine("scene: " + Engine.SceneName);
        if (Engine.QuitRequested) text.AppendLine("quit");
        return text.ToString().TrimEnd();
    }

    static string Show()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject g in Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.activeInHierarchy))
        {
            if (g.GetComponent<TMP_Text>() is TMP_Text label) text.AppendLine($"{g.name}: \"{label.text}\"");
            if (g.GetComponent<Toggle>() is Toggle toggle) text.AppendLine($"{g.name}: {(toggle.isOn ? "on" : "off")}");
            if (g.GetComponent<Slider>() is Slider slider) text.AppendLine($"{g.name}: {slider.value} of {slider.minValue}..{slider.maxValue}");
            if (g.GetComponent<AudioSource>() is AudioSource source && source.isPlaying) text.AppendLine($"playing: {source.clip.name} at volume {source.volume}");
        }
        if (GameObject.Find("Player") is GameObject player) text.AppendLine($"Player: at {(Vector2)player.transform.position}, health {PlayerState.currentHealth} of {PlayerState.maxHealth}");
        text.AppendLine($"screen: {Screen.fullScreenMode}, fullscreen {Screen.fullScreen}, frame rate {Engine.FrameRate}");
        return text.ToString();
    }

    static string Map()
    {
        LevelGenerator level = UnityEngine.Object.FindObjectOfType<LevelGenerator>();
        if (level == null) return "no level here\n";
        Vector3Int Cell(Vector3 p) => new Vector3Int(Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y), 0);
        Vector3Int[] enemies = Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.activeInHierarchy && g.CompareTag("Enemy")).Select(g => Cell(g.transform.position)).ToArray();
        Vector3Int player = Cell(level.player.position);
        StringBuilder text = new StringBuilder();
        for (int y = level.heightEazy - 1; y >= 0; y--)
        {
            for (int x = 0; x < level.widthEazy; x++)
            {
                Vector3Int cell = new Vector3Int(x, y, 0);
                text.Append(cell.Equals(player) ? '@' : enemies.Contains(cell) ? 'e' : level.bottomTilesMap.GetTile(cell) != null ? '#' : level.topTilesMap.GetTile(cell) != null ? '.' : ' ');
            }
            text.AppendLine();
        }
        return text.ToString();
    }
}
