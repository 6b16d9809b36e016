using System;
using UnityEngine;

/// <summary>
/// The engine's host part: builds the "Game" scene, feeds input lines and runs frames.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Feed(line);
            Print();
        }
    }

    /// <summary>
    /// Registers the "Game" scene and loads it the way Nok's Restart does.
    /// </summary>
    public static void Start()
    {
        Application.AddLevel("Game", BuildGame);
        Application.LoadLevel("Game");
        Feed("");
    }

    /// <summary>
    /// "click X Y", "rclick X Y" (pixels, y up from the bottom) or "key NAME" for one frame, then 60
    /// frames without input so pieces slide home.
    /// </summary>
    public static void Feed(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 3 && (words[0] == "click" || words[0] == "rclick"))
        {
            Input.mousePosition = new Vector3(int.Parse(words[1]), int.Parse(words[2]), 0);
            Input.PressMouseButton(words[0] == "click" ? 0 : 1);
        }
        else if (words.Length == 2 && words[0] == "key")
        {
            Input.PressKey(Enum.Parse<KeyCode>(words[1]));
        }
        else if (words.Length > 0)
        {
            Console.WriteLine("? click X Y, rclick X Y or key RightArrow|LeftArrow|Escape");
        }

        for (int frame = 0; frame <= 60; frame++)
        {
            Application.RunFrame();
        }
    }

    /// <summary>
    /// What the last frame's OnGUI drew, a line per label or button.
    /// </summary>
    public static void Print()
    {
        foreach (string control in GUI.Drawn)
        {
            Console.WriteLine(control);
        }
    }

    /// <summary>
    /// What the scene file holds: camera, table, both trays and the Nok script.
    /// </summary>
    private static void BuildGame()
    {
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.gameObject.transform.position = new Vector3(0, 10, 0);
        camera.orthographicSize = 8;

        AddBoard<SidedBoard>("Table", 0, 8);
        AddBoard<Tray>("Tray Left", -6, 4).Owner = Player.LEFT;
        AddBoard<Tray>("Tray Right", 6, 4).Owner = Player.RIGHT;

        new GameObject("Nok").AddComponent<Nok>();
    }

    private static T AddBoard<T>(string name, float z, float depth) where T : Board, new()
    {
        GameObject board = new GameObject(name);
        board.layer = 9;
        board.transform.position = new Vector3(0, -0.1f, z);
        board.AddComponent<BoxCollider>().size = new Vector3(8, 0.2f, depth);
        return board.AddComponent<T>();
    }
}
