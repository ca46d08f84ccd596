using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's scene (build index 0), built in code as the engine would load it. The screen is
/// 1080 × 1920 with the board's centre at (540, 960).
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Sprites and colours for every number a long game reaches.
    /// </summary>
    const int NumberCount = 40;

    public static void Build()
    {
        Transform canvas = Child("Canvas", null);
        // Prefabs are assets, not part of the running scene.
        Transform prefabs = Child("Prefabs", canvas);
        prefabs.gameObject.SetActive(false);

        var skinStore = ScriptableObject.CreateInstance<SkinStore>();
        Sprite[] numbers = Enumerable.Range(0, NumberCount).Select(n => new Sprite { name = n.ToString() }).ToArray();
        Serialise(skinStore, "numbers", numbers);
        Serialise(skinStore, "numberColors", numbers.Select((sprite, n) => new Color((float)n / NumberCount, 0.5f, 1 - (float)n / NumberCount)).ToArray());
        Serialise(skinStore, "soundOn", new Sprite { name = "soundOn" });
        Serialise(skinStore, "soundOff", new Sprite { name = "soundOff" });
        Add<GameManager>("GameManager", canvas).skinStore = skinStore;

        BoardManager board = Add<BoardManager>("BoardManager", canvas);
        board.transform.position = new Vector3(540, 960);
        board.boardData = ScriptableObject.CreateInstance<BoardData>();
        board.itemPrefab = Wired<Item>("Item", prefabs);
        board.bombPrefab = Wired<Item>("Bomb", prefabs);
        board.bombPrefab.itemType = ItemType.BOMB;
        board.bombPrefab.image.sprite = new Sprite { name = "bomb" };
        board.radialLayout = Add<RadialLayout>("Ring", board.transform);
        // The ring's radius for the four first bubbles, as BoardManager sets it: 180 + 14 a bubble.
        board.radialLayout.Radius = 236;
        board.parent = board.radialLayout.transform;
        board.centerPoint = Child("CenterPoint", board.transform);
        board.aimPointer = Child("AimPointer", board.transform).gameObject;
        board.aimPointer.SetActive(false);
        board.audioSource = board.gameObject.AddComponent<AudioSource>();

        Add<ItemPool>("ItemPool", canvas).prefab = board.itemPrefab;
        Add<BlowParticlePool>("BlowParticlePool", canvas).prefab = Wired<BlowParticle>("BlowParticle", prefabs);
        Add<ComboPool>("ComboPool", canvas).prefab = Wired<Combo>("Combo", prefabs);
        Add<ScoreItemPool>("ScoreItemPool", canvas).prefab = Wired<ScoreItem>("ScoreItem", prefabs);

        // Every screen, named after its field, and all hidden but the combo screen.
        UIManager ui = Wired<UIManager>("UIManager", canvas);
        for (int i = 0; i < ui.transform.childCount; i++)
        {
            Transform screen = ui.transform.GetChild(i);
            screen.gameObject.SetActive(screen == ui.comboScreen.transform);
        }
    }

    static Transform Child(string name, Transform parent)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent);
        child.localPosition = Vector3.zero;
        return child;
    }

    static T Add<T>(string name, Transform parent) where T : Component => (T)Add(typeof(T), name, parent);

    static Component Add(Type type, string name, Transform parent) => Child(name, parent).gameObject.AddComponent(type);

    static T Wired<T>(string name, Transform parent) where T : Component => (T)Wired(typeof(T), name, parent);

    /// <summary>
    /// Each public component field (button, text, image, animator, screen) gets a child object named
    /// after the field, wired the same way.
    /// </summary>
    static Component Wired(Type type, string name, Transform parent)
    {
        Component component = Add(type, name, parent);
        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (typeof(Component).IsAssignableFrom(field.FieldType))
                field.SetValue(component, Wired(field.FieldType, field.Name, component.transform));
        }
        return component;
    }

    /// <summary>
    /// Fills an asset's private serialised field, as the engine does when it loads the asset.
    /// </summary>
    static void Serialise(object asset, string field, object value) =>
        asset.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(asset, value);
}
