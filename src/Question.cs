using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Pytanie", menuName = "ErgoON/Pytanie")]
public class Question : ScriptableObject
{
    /// <summary>
    /// uniqueId, with the clone number, forms the answer file name, so changing it orphans saved
    /// answers.
    /// </summary>
    [UniqueIdentifier]
    public string uniqueId;
    [SerializeField]
    public int numericId;
    [SerializeField]
    public QuestionCategory QuestionCategory;
    [SerializeField]
    public QuestionWorkEnvironment WorkEnvironment;
    [EnumFlag]
    [SerializeField]
    private Disability Disabilities;

    [SerializeField]
    public Question[] relevantQuestions;

	public IEnumerable<Disability> GetDisabilities()
	{
		if (HasDisability(Disability.Auditory))
			yield return Disability.Auditory;

		if (HasDisability(Disability.Intellectual))
			yield return Disability.Intellectual;

		if (HasDisability(Disability.Physical))
			yield return Disability.Physical;

		if (HasDisability(Disability.Sight))
			yield return Disability.Sight;
	}

	public bool HasDisability(Disability disability)
	{
        // Tests the disability's own bit. Example: Sight (value 4 in the list bits) tests bit 4.
        return (Disabilities & disability) > 0;
	}

    [SerializeField]
    public bool Enabled = true;
    [TextArea]
    public string Content = "";

    [SerializeField]
    public QuestionAnswer correctAnswer =  QuestionAnswer.Yes;
    [SerializeField]
    public bool allowDuplicating = true;
    /// <summary>
    /// The page number from the document "Ramowe Wytyczne Ergonomiczne..." where this question is described, or -1 if not present
    /// </summary>
    [SerializeField]
    public int guidelinesPage = -1;
}
