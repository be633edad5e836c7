using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain data for one checklist entry. Disabilities holds the chosen Disability flags as bits.
/// </summary>
public class ControlList
{
    public String Name;
    public String CompanyType;
    public String AdditionalRemarks;
    public String UniqueId;
    public int Disabilities;
    public QuestionCategory QuestionCategory;
}

/// <summary>
/// Ties one ControlList entry to its toggle and label in the UI.
/// </summary>
public class ControlListBehaviour : MonoBehaviour
{
    public ControlList controlList;
    public Toggle toggle;
    public Text label;
}
