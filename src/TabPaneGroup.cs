/*
 * Switches between tab panels, each paired with a toggle registered by TabPaneButton.Awake. The
 * first registered button whose toggle is on becomes the current pane, and every other panel is
 * hidden with its toggle turned off. Turning a toggle on slides the old panel out and the new one
 * in, each over 0.2 seconds using DOTween.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class TabPaneGroup : MonoBehaviour
{
  List<TabPaneButton> buttons = new List<TabPaneButton>();
  TabPaneButton currentPane;

  public void RegisterButton(TabPaneButton button)
  {
    button.toggle.onValueChanged.AddListener((bool value) => { if (value) SwitchToPane(button); });
    buttons.Add(button);

    if (currentPane == null && button.toggle.isOn)
    {
      currentPane = button;
      button.panel.gameObject.SetActive(true);
      button.toggle.isOn = true;
    } else {
      button.panel.gameObject.SetActive(false);
      // Turning the toggle off fires the listener with false, which is ignored.
      button.toggle.isOn = false;
    }
  }

  public void SwitchToPane(TabPaneButton targetButton)
  {
    if (targetButton == currentPane)
    {
      return;
    }

    // Moving to a lower order slides right. For example, from order 2 to order 0 the old panel
    // leaves towards +720 and the new one enters from −720.
    bool moveToRight = targetButton.order < currentPane.order;

    SwitchPanel(currentPane.panel, targetButton.panel, moveToRight);

    currentPane = targetButton;
  }

  void SwitchPanel(RectTransform from, RectTransform to, bool moveToRight = false)
  {
    Vector3 fromPos = from.transform.localPosition;
    from.transform.DOLocalMove(new Vector3(((moveToRight) ? 720.0f : -720.0f) , fromPos.y, fromPos.z), 0.2f).SetEase(Ease.InOutCirc).onComplete += () => {
      from.gameObject.SetActive(false);
      // Once the slide ends, the old panel is hidden and put back where it started, ready for its
      // next entry.
      from.transform.localPosition = fromPos; 
    };

    Vector3 toPos = to.transform.localPosition;
    to.gameObject.SetActive(true);
    to.localPosition = new Vector3(((moveToRight) ? -720.0f : 720.0f), toPos.y, toPos.z);
    // The new panel always ends at x = 0, keeping its own y and z.
    to.transform.DOLocalMove(new Vector3(0.0f, toPos.y, toPos.z), 0.2f).SetEase(Ease.InOutCirc);
  }
}
