// Builds the LoadingScene: the loading controller, which loads the scene LoadSceneUtility names.
using UnityEngine;

public static class LoadingScene
{
    public static void Build()
    {
        SceneKit.Camera("Main Camera", new Vector3(0f, 0f, -10f), 400f, 0, "MainCamera");
        SceneKit.Add<LoadingController>("Loading Controller", null, Vector3.zero);
    }
}
