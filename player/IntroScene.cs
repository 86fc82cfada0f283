// Builds the Intro scene: the camera that flies the "Camera Path", the faded background in front of it,
// and the controller that fades it and opens the main menu.
using System.Collections.Generic;
using UnityEngine;

public static class IntroScene
{
    public static void Build()
    {
        Camera camera = SceneKit.Camera("Main Camera", new Vector3(0f, 0f, -10f), 400f, 0, "MainCamera");
        camera.gameObject.AddComponent<IntroCameraBehaviour>();

        iTweenPath path = SceneKit.Add<iTweenPath>("Camera Path", null, Vector3.zero);
        path.pathName = "Camera Path";
        path.nodes = new List<Vector3>
        {
            new Vector3(0f, 0f, -10f),
            new Vector3(400f, 150f, -10f),
            new Vector3(900f, 250f, -10f),
            new Vector3(1400f, 100f, -10f),
        };

        tk2dSlicedSprite background = SceneKit.Sprite<tk2dSlicedSprite>("Fade Background", camera.transform, new Vector3(0f, 0f, 1f), "Intro_Fade");
        background.color = Color.white;

        IntroController controller = SceneKit.Add<IntroController>("Intro Controller", null, Vector3.zero);
        controller.FadeBackground = background;
    }
}
