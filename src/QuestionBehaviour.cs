/*
 * Shows one Question as a row of the form. Init fills the text, wires the duplicate and guidelines
 * buttons, and finds or creates the Yes/No/Skip toggles. Changing an answer clears the row's
 * highlight and then enables or greys out the questions listed as relevant, depending on whether
 * the answer equals the correct one. Duplicates are added through ViewManager and numbered one
 * above the highest cloneId loaded for the same question.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestionBehaviour : MonoBehaviour
{
    [SerializeField]
    private RectTransform subQuestionsContainer;
    [SerializeField]
    private Text content;
    [SerializeField]
    public InputField comments;
    [SerializeField]
    private Button duplicateQuestionButton;
    [SerializeField]
    private Button seeDocButton;
    [SerializeField]
    private Image background;
    /// <summary>
    /// Zero for the first row of a question; copies get 1, 2 and so on. The value forms part of the
    /// answer file name.
    /// </summary>
    public int cloneId = 0;

    public bool IsActive { get; private set; }

    [System.NonSerialized]
    public Question question;
    [System.NonSerialized]
    private SubQuestionBehaviour toggles;
    public SubQuestionBehaviour subQuestionPrefab;

    public void Init(Question question, List<Disability> usedDisabilities)
    {
        this.question = question;
        // For example, numericId 5 gives "5. " followed by the text.
        content.text = $"{question.numericId}. {question.Content}";
        if (question.allowDuplicating)
        {
            // Listeners are cleared first so that calling Init again does not stack handlers.
            duplicateQuestionButton.onClick.RemoveAllListeners();
            duplicateQuestionButton.onClick.AddListener(DuplicateThisQuestion);
        }
        else
        {
            duplicateQuestionButton.gameObject.SetActive(false);
        }

        if (question.guidelinesPage < 0)
        {
            seeDocButton.gameObject.SetActive(false);
        }
        else
        {
            seeDocButton.onClick.RemoveAllListeners();
            seeDocButton.onClick.AddListener(() =>
            {
                RamoweWytyczne.instance.DisplayPage(question.guidelinesPage);
            });
        }

        // A SubQuestionBehaviour already on this object is used as it is. It gets no prefab copy,
        // no change handler and no Init, so toggling it does not run CheckRelevant.
        toggles = GetComponent<SubQuestionBehaviour>();
        if (toggles == null)
        {
            toggles = Instantiate(subQuestionPrefab, subQuestionsContainer);
            // The handler is subscribed before Init because SubQuestionBehaviour.Init only
            // forwards toggle events when the event already has a subscriber.
            toggles.onSubQuestionChanged += () =>
            {
                Highlight(false);
                CheckRelevant();
            };
            toggles.Init(question);
        }

        IsActive = true;
    }

    private void CheckRelevant()
	{
        // Invalid and Skip never match a correct answer of Yes or No, so they disable the relevant
        // questions. Only the first loaded row of each relevant question is changed.
        bool gotCorrectAnswer = GetAnswer() == question.correctAnswer;
        foreach (var relevantQuestion in question.relevantQuestions)
		{
            var relevantBehaviour = QuestionManager.instance.GetQuestionBehaviour(relevantQuestion);
            if(relevantBehaviour != null)
			{
                relevantBehaviour.SetActive(gotCorrectAnswer);
            }
        }
	}

    public void SetAnswer(QuestionAnswer answer)
    {
        toggles.SetAnswer(answer);
        // CheckRelevant is called here directly, so it also runs when no change handler is
        // attached to the toggles.
        CheckRelevant();
    }

    public void SetActive(bool active)
    {
        // Deactivating only hides the inputs; their values stay set, so GetAnswer still reports
        // them.
        content.color = active ? Color.black : Color.gray;

        toggles.gameObject.SetActive(active);
        comments.gameObject.SetActive(active);
        duplicateQuestionButton.gameObject.SetActive(active && question.allowDuplicating);
        // Forces the canvas layout to be rebuilt now, after children have been shown or hidden.
        Canvas.ForceUpdateCanvases();
        IsActive = active;
    }

    public QuestionAnswer GetAnswer()
    {
        return toggles.GetAnswer();
    }

    public void Highlight(bool set = true)
    {
        Color newColor = background.color;
        // Only the alpha changes: fully opaque when highlighted, fully transparent otherwise.
        newColor.a = set ? 1.0f : 0.0f;
        background.color = newColor;
    }

    public void DuplicateThisQuestion()
    {
        var clone = ViewManager.instance.AddQuestion(question, this);
        // If rows with cloneId 0 and 1 are loaded, the new copy gets 2.
        clone.cloneId = QuestionManager.instance.MaxCloneId(question.uniqueId) + 1;
    }
}
