// The host example: it plays the engine's part, loading the one scene that the scripts need,
// then clicks its button once, as a player would.
using UnityEngine;
using UnityEngine.UI;

Scene.Load().onClick.Invoke();

public static class Scene
{
    /// <summary> Builds the scene's objects as the engine would load them; returns its button. </summary>
    public static Button Load()
    {
        new GameObject("GameManager").AddComponent<GameManager>();
        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.m_Canvas = new GameObject("Canvas").AddComponent<Canvas>();
        ui.m_Canvas.scaleFactor = 1.5f;
        ui.m_Camera = new GameObject("Camera").AddComponent<Camera>();
        ui.m_Camera.pixelWidth = 1080;
        ui.m_Camera.pixelHeight = 1920;
        ui.m_CrossPromoView_Modoo = new GameObject("CrossPromoView_Modoo").AddComponent<RectTransform>();
        ui.m_CrossPromoView_Modoo.sizeDelta = new Vector2(600, 200);
        ui.m_CrossPromoView_Modoo.position = new Vector3(540, 480, 0);
        new GameObject("CrossPromoView").AddComponent<CrossPromoView>();
        new GameObject("AdsManager").AddComponent<AdsManager>();
        GameObject button = new GameObject("Button");
        button.AddComponent<Button>();
        button.AddComponent<ButtonSoundEffect>();
        return button.GetComponent<Button>();
    }
}
