/*
 * A dialog with optional title and message texts and confirm and cancel buttons. Callers add their
 * own actions to onConformClick and onCancelClick; pressing either button runs that event and then
 * clears both, so each registration lasts for one answer only. The titel and message properties
 * return empty and ignore writes when their Text is not assigned.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WelbeVel.Menus;

public class MessageMenu : MonoBehaviour
{
    public Text titelText;
    public Text text;
    public Button conformButton;
    public Button cancelButton;
    public MessageType messageType;

    [HideInInspector]
    public UnityEvent onConformClick;
    [HideInInspector]
    public UnityEvent onCancelClick;

    public string titel
    {
        get
        {
            if (titelText == null)
            {
                return string.Empty;
            }

            return titelText.text;
        }

        set
        {
            if (titelText == null)
            {
                return;
            }

            titelText.text = value;
        }
    }

    public string message
    {
        get
        {
            if (text == null)
            {
                return string.Empty;
            }

            return text.text;
        }

        set
        {
            if (text == null)
            {
                return;
            }

            text.text = value;
        }
    }

    private void Awake()
    {
        if (conformButton != null)
        {
            conformButton.onClick.AddListener(() =>
            {
                if (onConformClick != null)
                {
                    onConformClick.Invoke();
                    // Both events are cleared so a later cancel cannot run actions left from this
                    // use, and the next caller starts empty.
                    onConformClick.RemoveAllListeners();
                    onCancelClick.RemoveAllListeners();
                }
            });
        }

        if (cancelButton != null)
        {
            cancelButton.onClick.AddListener(() =>
            {
                if (onCancelClick != null)
                {
                    onCancelClick.Invoke();
                    onCancelClick.RemoveAllListeners();
                    onConformClick.RemoveAllListeners();
                }
            });
        }
    }
}
