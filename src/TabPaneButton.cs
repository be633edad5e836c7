using UnityEngine;
using UnityEngine.UI;

public class TabPaneButton : MonoBehaviour
{
  public TabPaneGroup group;
  public RectTransform panel;
  public int order = 0;
  public Toggle toggle;

  /// <summary>
  /// Registers in Awake, so the group's list must already exist before any button wakes.
  /// </summary>
  void Awake()
  {
    //For some reason Editor doesn't see "toggle" field being assigned to in the Inspector and makes it undefined
    if (toggle == null) toggle = GetComponent<Toggle>();
    group.RegisterButton(this);
  }
}
