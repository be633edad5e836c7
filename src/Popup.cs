using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message with only the asked buttons, or an input field with Ok. A button hides the panel,
/// then calls back with that button and the input's text.
/// </summary>
public class Popup : Singleton<Popup>
{
    [Flags]
    public enum PopupButton
    {
        Ok = 1,
        Yes = 2,
        No = 4
    }

    public RectTransform popupView;
    public Text message;
    public InputField input;
    public Button okButton;
    public Button yesButton;
    public Button noButton;

    private Action<PopupButton, string> callback;

    private void Start()
    {
        okButton.onClick.AddListener(() => Close(PopupButton.Ok));
        yesButton.onClick.AddListener(() => Close(PopupButton.Yes));
        noButton.onClick.AddListener(() => Close(PopupButton.No));
    }

    public static void DisplayMessage(string message, Action<PopupButton> callback = null, PopupButton buttons = PopupButton.Ok)
    {
        instance.Show(message, buttons, false, (button, text) => callback?.Invoke(button));
    }

    public static void DisplayInputMessage(string message, Action<PopupButton, string> callback)
    {
        instance.Show(message, PopupButton.Ok, true, callback);
    }

    private void Show(string text, PopupButton buttons, bool withInput, Action<PopupButton, string> onClose)
    {
        message.text = text;
        input.text = "";
        input.gameObject.SetActive(withInput);
        okButton.gameObject.SetActive((buttons & PopupButton.Ok) != 0);
        yesButton.gameObject.SetActive((buttons & PopupButton.Yes) != 0);
        noButton.gameObject.SetActive((buttons & PopupButton.No) != 0);
        callback = onClose;
        popupView.gameObject.SetActive(true);
    }

    private void Close(PopupButton button)
    {
        popupView.gameObject.SetActive(false);
        callback(button, input.text);
    }
}
