using UnityEngine;

/// <summary>
/// The game's four scenes, registered with the host under the names SceneManager.LoadScene uses.
/// Each builder makes the scene's objects in code, the way Unity would load the scene file.
/// </summary>
public static class Scenes
{
    public static void RegisterAll()
    {
        Host.RegisterScene("Loading", LoadingScene.Build);
        Host.RegisterScene("GreenHand", GreenHandScene.Build);
        Host.RegisterScene("Game", GameScene.Build);
        Host.RegisterScene("Demo", DemoScene.Build);
    }
}
