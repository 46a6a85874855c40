using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start screen, built the way Unity loads it: a title, the start button wired to
/// Loading.StartBtn, and the UIData object (the ad bridge, kept across scenes; the copies the
/// later scenes hold remove themselves in UIData.Awake).
/// </summary>
public static class LoadingScene
{
    public static void Build()
    {
        GameObject canvas = Host.UI("Canvas", null, 0, 0, 1280, 720);
        Loading loading = canvas.AddComponent<Loading>();
        Host.UI("Bg", canvas.transform, 0, 0, 1280, 720).AddComponent<Image>().overrideSprite = Sprite.Create("LoadingBg");
        Host.UI("Title", canvas.transform, 340, 440, 940, 560).AddComponent<Text>().text = "塔防";

        GameObject start = Host.UI("StartBtn", canvas.transform, 540, 200, 740, 280);
        start.AddComponent<Image>().overrideSprite = Sprite.Create("StartBtn");
        start.AddComponent<Button>().onClick.AddPersistentListener(loading.StartBtn);
        Host.UI("Text", start.transform, 540, 200, 740, 280).AddComponent<Text>().text = "开始游戏";

        new GameObject("UIData").AddComponent<UIData>();
    }
}
