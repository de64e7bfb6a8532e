/*
 * Shows and hides a tutorial canvas, using the PlayerPrefs int "tutorial" as a first-view flag: 0
 * before the first Show and 1 after. On a first run the close object starts hidden, and Hide
 * raises OnCloseEvent after disabling the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

public class UITutorial : MonoBehaviour {
    [SerializeField]
    Canvas body; 
    [SerializeField]
    ScrollRect scroll;
    [SerializeField]
    GameObject text;
    [SerializeField]
    GameObject close;

    public event Action OnCloseEvent;

    public bool IsClose
    {
        get { return close.activeSelf; }
        set { close.SetActive(value); }
    }

    void Start()
    {
        if (PlayerPrefs.GetInt("tutorial", 0) == 0)
        {
            IsClose = false;
        }
    }
    public void Show()
    {
        body.enabled = true;

        if(PlayerPrefs.GetInt("tutorial", 0) == 0)
        {
            PlayerPrefs.SetInt("tutorial", 1);
            text.SetActive(true);
            // In ScrollRect's normalized coordinates 1 is the top, so the first view starts at the
            // beginning of the text.
            scroll.verticalNormalizedPosition = 1;
        }
    }
    public void Hide()
    {
        AudioController.Play("btn_close");

        body.enabled = false;

        // The text is hidden only once Show has recorded the first view.
        if (PlayerPrefs.GetInt("tutorial") == 1)
        {
            text.SetActive(false);
        }

        if (OnCloseEvent != null)
        {
            OnCloseEvent();
        }
    }
}
