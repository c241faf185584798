/*
 * Plays a button sound effect when the Button on this GameObject is clicked, but only while
 * Voice.GetVoice() returns true.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSoundEffect : MonoBehaviour
{

    public ButtonType type;
    public enum ButtonType { Nomal };

    void Start()
    {
        // Needs a Button on the same GameObject; the listener is added once, at Start.
        this.gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (!Voice.GetVoice())
            {
                return;
            }
            switch (this.type)
            {
                case ButtonType.Nomal:
                    Common.PlaySoundEffect("SFX:button");
                    break;
                default:
                    break;
            }
        });
    }
}
