using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the scene, runs game time, delivers typed taps and clicks and prints
/// what the screen shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        Print();
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            if (Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                Print();
            else
                Console.WriteLine("unknown command: " + line);
        }
        Host.Quit();
    }

    /// <summary>
    /// Loads the scene and runs until the first bubbles are out and the start animation has ended.
    /// </summary>
    public static void Start()
    {
        Host.Register(0, GameScene.Build);
        Host.Load(0);
        Host.Run(3.5f);
    }

    static bool Command(string[] words)
    {
        float x = 0, y = 0;
        switch (words.FirstOrDefault())
        {
            case "tap" when words.Length == 3 && Number(words[1], out x) && Number(words[2], out y):
                Tap(x, y);
                Host.Run(3);
                return true;
            case "click" when words.Length == 2 && Click(words[1]):
                Host.Run(1);
                return true;
            case "wait" when words.Length == 2 && Number(words[1], out x):
                Host.Run(x);
                return true;
            case "pause" when words.Length == 1:
                Host.Pause(true);
                return true;
            case "resume" when words.Length == 1:
                Host.Pause(false);
                return true;
        }
        return false;
    }

    static bool Number(string word, out float value) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>
    /// A touch goes down and up at that screen point; it reaches the board unless a screen is open
    /// over it.
    /// </summary>
    public static void Tap(float x, float y)
    {
        UIManager ui = UIManager.Instance;
        if (new MonoBehaviour[] { ui.pauseScreen, ui.levelUpScreen, ui.shuffleScreen, ui.reviveScreen, ui.endGameScreen }.Any(screen => screen.gameObject.activeSelf))
        {
            Console.WriteLine("(a screen is open over the board)");
            return;
        }
        var touch = new PointerEventData { pointerId = 0, position = new Vector2(x, y) };
        BoardManager.Instance.OnPointerDown(touch);
        BoardManager.Instance.OnPointerUp(touch);
    }

    /// <summary>
    /// Clicks the active button whose object is named so.
    /// </summary>
    public static bool Click(string name)
    {
        Button button = Under(UIManager.Instance.transform).Select(t => t.GetComponent<Button>())
            .FirstOrDefault(b => b != null && b.gameObject.name == name && b.gameObject.activeInHierarchy);
        button?.onClick.Invoke();
        return button != null;
    }

    static IEnumerable<Transform> Under(Transform parent)
    {
        yield return parent;
        for (int i = 0; i < parent.childCount; i++)
        {
            foreach (Transform child in Under(parent.GetChild(i)))
                yield return child;
        }
    }

    static void Print()
    {
        BoardManager board = BoardManager.Instance;
        UIManager ui = UIManager.Instance;
        Console.WriteLine("ring: " + string.Join(", ", Under(board.parent).Skip(1).Where(t => t.parent == board.parent)
            .Select(t => Label(t.GetComponent<Item>()) + $" at ({t.position.x:F0}, {t.position.y:F0})")));
        Console.WriteLine("centre: " + Centre(board.spawn) + ", next: " + Centre(board.nextSpawn));
        foreach (Transform screen in Under(ui.transform).Where(t => t.parent == ui.transform && t.gameObject.activeSelf))
        {
            // Its texts, and the sprites its images show.
            IEnumerable<string> texts = Under(screen).Where(t => t.gameObject.activeInHierarchy)
                .Select(t => (t.gameObject.name, shown: t.GetComponent<TextMeshProUGUI>()?.text ?? t.GetComponent<Image>()?.sprite?.name))
                .Where(part => part.shown != null).Select(part => part.name + " " + part.shown);
            if (screen == ui.gameScreen.transform)
                texts = texts.Append("fill " + ui.gameScreen.fillImage.fillAmount.ToString("F2"));
            Console.WriteLine(screen.gameObject.name + ": " + string.Join(", ", texts));
        }
        Console.WriteLine();
    }

    static string Centre(Item item) =>
        item != null && item.transform.parent == BoardManager.Instance.centerPoint ? Label(item) : "-";

    static string Label(Item item) => item.itemType == ItemType.BOMB ? "bomb" : item.value.ToString();
}
