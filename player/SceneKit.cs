// Small helpers the scene builders share: objects, buttons, texts, sprites, cameras, popups and level assets.
using UnityEngine;

public static class SceneKit
{
    public const int GUILayer = 8;      // LayerMask.NameToLayer("GUI")

    // A GameObject named name under parent (null: at the root) at the local position pos, on layer
    // (-1: the parent's layer, or Default at the root).
    public static GameObject Make(string name, Transform parent, Vector3 pos, int layer = -1)
    {
        GameObject go = new GameObject(name);
        go.layer = layer >= 0 ? layer : parent != null ? parent.gameObject.layer : 0;
        if (parent != null)
            go.transform.parent = parent;
        go.transform.localPosition = pos;
        return go;
    }

    // Make, then add the component T and return it.
    public static T Add<T>(string name, Transform parent, Vector3 pos, int layer = -1) where T : Component
    {
        return Make(name, parent, pos, layer).AddComponent<T>();
    }

    // A button: a GameObject with a BoxCollider (size, default 200 x 60 x 1) and a tk2dButton that sends message
    // to target (passing the button) when pressed.
    public static tk2dButton Button(string name, Transform parent, Vector3 pos, GameObject target, string message, Vector3? size = null)
    {
        GameObject go = Make(name, parent, pos);
        go.AddComponent<BoxCollider>().size = size ?? new Vector3(200f, 60f, 1f);
        tk2dButton button = go.AddComponent<tk2dButton>();
        button.targetObject = target;
        button.messageName = message;
        return button;
    }

    // A text mesh showing text.
    public static tk2dTextMesh Text(string name, Transform parent, Vector3 pos, string text)
    {
        tk2dTextMesh mesh = Add<tk2dTextMesh>(name, parent, pos);
        mesh.text = text;
        return mesh;
    }

    // A sprite (T: tk2dSprite, tk2dSlicedSprite, tk2dAnimatedSprite…) showing the named sprite, if one is named.
    public static T Sprite<T>(string name, Transform parent, Vector3 pos, string spriteName = null) where T : tk2dBaseSprite
    {
        T sprite = Add<T>(name, parent, pos);
        if (spriteName != null)
            sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
        return sprite;
    }

    public static tk2dSprite Sprite(string name, Transform parent, Vector3 pos, string spriteName = null)
    {
        return Sprite<tk2dSprite>(name, parent, pos, spriteName);
    }

    // An orthographic camera at the root; tag "MainCamera" makes it Camera.main.
    public static Camera Camera(string name, Vector3 pos, float orthographicSize, int layer = 0, string tag = null)
    {
        Camera camera = Add<Camera>(name, null, pos, layer);
        camera.orthographic = true;
        camera.orthographicSize = orthographicSize;
        if (tag != null)
            camera.gameObject.tag = tag;
        return camera;
    }

    // A popup (T: GUIPopup or a subclass) with "<name>Title" and "<name>Text" texts, and a button "<name><label>"
    // for each label: OK, Yes, No send OKButtonPressed, YesButtonPressed, NoButtonPressed to the popup.
    public static T Popup<T>(string name, Transform parent, Vector3 pos, params string[] buttons) where T : GUIPopup
    {
        T popup = Add<T>(name, parent, pos);
        popup.titleTextMesh = Text(name + "Title", popup.transform, new Vector3(0f, 100f, -1f), "");
        popup.textTextMesh = Text(name + "Text", popup.transform, new Vector3(0f, 30f, -1f), "");
        for (int i = 0; i < buttons.Length; i++)
            Button(name + buttons[i], popup.transform, new Vector3(-120f + 240f * i, -100f, -1f), popup.gameObject, buttons[i] + "ButtonPressed");
        return popup;
    }

    // The level asset of episode 1–9, made afresh for each scene that holds it (levelID "Mission0N").
    // Episode 1's objectives are Mission01's (MissionScene.Objectives()); the others, whose scenes are not here,
    // keep placeholder objectives so that their progress can be counted.
    public static Level MakeLevel(int episode)
    {
        Level level = ScriptableObject.CreateInstance<Level>();
        level.name = "Level0" + episode;
        level.levelID = "Mission0" + episode;
        level.levelName = "Episode " + episode;
        level.levelDate = "[n]" + LevelTexts[episode - 1, 0];
        level.levelDescription = LevelTexts[episode - 1, 1];
        if (episode == 1)
        {
            level.objectiveCache = MissionScene.Objectives();
        }
        else
        {
            level.objectiveCache = new Objective[5];
            for (int i = 0; i < level.objectiveCache.Length; i++)
            {
                Objective objective = ScriptableObject.CreateInstance<Objective>();
                objective.name = level.levelID + "Objective" + (i + 1);
                objective.shortText = "Objective " + (i + 1);
                level.objectiveCache[i] = objective;
            }
        }
        return level;
    }

    static readonly string[,] LevelTexts =
    {
        { "The Apprentice", "Set up the mint's first rooms and start making money." },
        { "The Melter", "Keep the mint working while the plague is in town." },
        { "The Beater", "Something is going missing at the mint: find out what." },
        { "The Blanker", "Help your boss prove his innocence." },
        { "The Coiner", "The King wants more coins than ever." },
        { "The Deputy Warden", "Impress the Queen with the new coinage." },
        { "The Warden", "Run the mint well enough to be written about." },
        { "The Deputy Master", "Work with a famous scientist on the coinage." },
        { "The Master", "Run the whole mint." },
    };
}
