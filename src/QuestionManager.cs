/*
 * Holds the question assets and their loaded rows, and stores each row's answer and comment as
 * JSON under the answers folder. Files go in a subfolder named after the current control list's id
 * and are named questionId.cloneId.json. All rows are saved when the app pauses or quits. Loading
 * a row also recreates its copies one by one, for as long as the next numbered file exists. The
 * query methods filter the loaded rows by their current answer.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System.IO;

public class QuestionManager : Singleton<QuestionManager>
{
    public List<Question> Questions = new List<Question>();

    public List<QuestionBehaviour> LoadedQuestions = new List<QuestionBehaviour>();

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveAllAnswers();
        }
    }

    private void OnApplicationQuit()
    {
        SaveAllAnswers();
    }

    public int MaxCloneId(string uniqueId)
    {
        // Returns 0 both when no row matches and when only the first row exists.
        int max = 0;
        foreach (var question in LoadedQuestions)
        {
            if (question.question.uniqueId == uniqueId)
                max = Mathf.Max(max, question.cloneId);
        }
        return max;
    }

    public void LoadAllAnswers()
    {
        Debug.Log("Loading all answers");
        // Walking down from the last index means rows appended during the loop are not visited;
        // LoadAnswers loads the copies it creates itself.
        for (int i = LoadedQuestions.Count - 1; i >= 0; i--)
        {
            LoadAnswers(LoadedQuestions[i]);
        }
    }

    public void LoadAnswers(QuestionBehaviour question)
    {
        // A current control list must be set before this is called.
        string targetSaveFile = Path.Combine(Paths.answersDirPath, ControlListManager.instance.currentControlList.UniqueId);
        if (!Directory.Exists(targetSaveFile))
        {
            return;
        }

        // For example, question "abc" with cloneId 0 reads abc.0.json.
        targetSaveFile = Path.Combine(targetSaveFile, $"{question.question.uniqueId}.{question.cloneId}.json");
        if (!File.Exists(targetSaveFile))
        {
            return;
        }

        string jsonText = File.ReadAllText(targetSaveFile);
        JSONNode data = JSON.Parse(jsonText);

        // "C" holds the comment text and "A" holds the answer's integer value.
        question.comments.text = data["C"];
        question.SetAnswer((QuestionAnswer)data["A"].AsInt);

        targetSaveFile = Path.Combine(Paths.answersDirPath, ControlListManager.instance.currentControlList.UniqueId);
        // If abc.1.json exists, a copy with cloneId 1 is created and loaded, which in turn checks
        // abc.2.json. The chain stops at the first missing number.
        targetSaveFile = Path.Combine(targetSaveFile, $"{question.question.uniqueId}.{question.cloneId + 1}.json");
        if (File.Exists(targetSaveFile))
        {
			Debug.Log("Creating clone of " + question.question.uniqueId + " id: " + question.cloneId);
			var clone = ViewManager.instance.AddQuestion(question.question, question);
            clone.cloneId = question.cloneId + 1;
            LoadAnswers(clone);
        }
    }

    public IEnumerable<QuestionBehaviour> GetQuestionsWithWrongAnswer()
    {
        foreach (var question in LoadedQuestions)
        {
            var answer = question.GetAnswer();
            // An unanswered (Invalid) row is also returned here, because Invalid differs from both
            // Skip and the correct answer.
            if (answer != QuestionAnswer.Skip && answer != question.question.correctAnswer)
            {
                yield return question;
            }
        }
    }

	public IEnumerable<QuestionBehaviour> GetQuestionsWithAnyAnswer()
	{
		foreach (var question in LoadedQuestions)
		{
			// Invalid passes this test too; only Skip is excluded.
			if (question.GetAnswer() != QuestionAnswer.Skip)
			{
				yield return question;
			}
		}
	}

	public IEnumerable<QuestionBehaviour> GetQuestionsWithAnswer(QuestionAnswer neededAnswer)
	{
		foreach (var question in LoadedQuestions)
		{
			if (question.GetAnswer() == neededAnswer)
			{
                yield return question;
            }
		}
	}

    public QuestionBehaviour GetQuestionBehaviour(Question question)
    {
        foreach (var qb in LoadedQuestions)
        {
            // Compares by reference and returns the first match, which is the earliest row of that
            // question in the list.
            if (qb.question == question)
                return qb;
        }
        return null;
    }

    public void SaveAllAnswers()
    {
        Debug.Log("Saving all answers");
        foreach (var question in LoadedQuestions)
        {
            SaveAnswers(question);
        }
    }

    public void SaveAnswers(QuestionBehaviour question, bool skipUnanswered = true)
    {
        JSONObject data = new JSONObject();
        data.AddField("C", question.comments.text);
        var answer = question.GetAnswer();
        data.AddField("A", (int)answer);

        // A row with no answer and an empty comment is not written, and any earlier file for it is
        // left as it is. A Skip answer is always written.
        if (skipUnanswered && answer == QuestionAnswer.Invalid && question.comments.text.Length == 0)
        {
            return;
        }

        string targetSaveDir = Path.Combine(Paths.answersDirPath, ControlListManager.instance.currentControlList.UniqueId);
        // The per-list folder is created on the first save that needs it.
        if (!Directory.Exists(targetSaveDir))
        {
            Directory.CreateDirectory(targetSaveDir);
        }

        File.WriteAllText(Path.Combine(targetSaveDir, $"{question.question.uniqueId}.{question.cloneId}.json"), data.ToString());
    }
}
