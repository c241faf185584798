/*
 * Keeps the last awoken UIManager as Instance and shows a tip by adding a Text to its canvas's
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public RectTransform m_CrossPromoView_Modoo;
    public Canvas m_Canvas;
    public Camera m_Camera;

    void Awake()
    {
        Instance = this;
    }

    /// <summary> 飘字提示 </summary>
    public void CreatFloatingTips(string text)
    {
        // Each call adds another Text, but GetComponent finds only the first one.
        Text tips = m_Canvas.gameObject.AddComponent<Text>();
        tips.text = text;
    }
}
