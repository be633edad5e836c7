/*
 * Handles a question's Yes, No and optional Skip toggles. Skip is shown only for WorkEnvironment
 * questions. Toggle changes are forwarded to onSubQuestionChanged only if it had subscribers when
 * Init ran. GetAnswer reads the toggles in priority order, and SetAnswer sets each toggle from a
 * single answer.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubQuestionBehaviour : MonoBehaviour
{
    [SerializeField]
    private Toggle toggleYes;
    [SerializeField]
    private Toggle toggleNo;
    [SerializeField]
    private Toggle toggleSkip;

    public delegate void SubQuestionChangedDelegate();
    public event SubQuestionChangedDelegate onSubQuestionChanged;

    public void Init(Question question)
    {
        if (toggleSkip != null)
            toggleSkip.gameObject.SetActive(question.QuestionCategory == QuestionCategory.WorkEnvironment);

        if (onSubQuestionChanged != null)
        {
            // Listeners are attached once here; handlers subscribed after Init get no toggle
            // events.
            toggleYes.onValueChanged.AddListener(_ => onSubQuestionChanged());
            toggleNo.onValueChanged.AddListener(_ => onSubQuestionChanged());
            if (toggleSkip != null)
                toggleSkip.onValueChanged.AddListener(_ => onSubQuestionChanged());
        }
    }

    public QuestionAnswer GetAnswer()
    {
        // If several toggles are on, Yes wins, then No, then Skip; with none on, the answer is
        // Invalid.
        if (toggleYes.isOn)
            return QuestionAnswer.Yes;
        if (toggleNo.isOn)
            return QuestionAnswer.No;
        if (toggleSkip != null && toggleSkip.isOn)
            return QuestionAnswer.Skip;

        return QuestionAnswer.Invalid;
    }

    public void SetAnswer(QuestionAnswer answer)
    {
        // Each assignment that changes a toggle fires its listeners, so one call can raise the
        // change event more than once. SetAnswer(Invalid) turns every toggle off.
        toggleYes.isOn = answer == QuestionAnswer.Yes;
        toggleNo.isOn = answer == QuestionAnswer.No;

        if (toggleSkip != null)
            toggleSkip.isOn = answer == QuestionAnswer.Skip;
    }
}
