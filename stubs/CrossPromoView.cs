// Stand-in for the ad SDK's native view (CrossPromoView), which is not rebuilt here: it keeps the
// rect it is shown at and raises the SDK's feed-list callbacks.
using UnityEngine;

public class CrossPromoView : MonoBehaviour
{
    public static CrossPromoView _instance;

    public bool IsShown = false;
    public float X;
    public float Y;
    public float Width;
    public float Height;

    void Awake()
    {
        _instance = this;
    }

    public void Show(float x, float y, float width, float height)
    {
        Debug.Log("CrossPromoView: show at " + x + ", " + y + " size " + width + " x " + height);
        X = x;
        Y = y;
        Width = width;
        Height = height;
        IsShown = true;
        WJUtils.OnFeedListStart?.Invoke();
    }

    public void Hide(bool option)
    {
        Debug.Log("CrossPromoView: hide");
        IsShown = false;
        WJUtils.OnFeedListStop?.Invoke();
    }
}
