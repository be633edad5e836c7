/*
 * Checks the question views: which questions load for the chosen category and disabilities, how
 * answers, comments and copies are shown and saved, and the results and report that follow.
 * Questions builds a new list through App.NewList and ends on the category's questions. Loaded and
 * Answers then read back the loaded questions and the list's answers folder. Answer files are
 * named by question id and copy index, as in cp-wysokosc.0.json.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestionTests
{
    /// <summary>Creates a list, turns the given disabilities off, picks the category and goes to its questions.</summary>
    private static string Questions(string name, bool environment, params string[] disabilitiesOff)
    {
        // Each disability named is clicked off before the category is picked; show takes the place
        // of the category click when none is wanted.
        return App.NewList(name, "", "", disabilitiesOff.Select(d => "click " + d)
            .Concat(new[] { "click buttonDisabilityViewNext", environment ? "click toggleOtoczeniePracy" : "show", "click buttonCategoryViewNext" }).ToArray());
    }

    /// <summary>
    /// Sorted by numericId, each entry is the first letter of the question's parent name followed
    /// by its id, so ids 1 to 3 under parents starting with w give "w1 w2 w3"; a copy repeats its
    /// id.
    /// </summary>
    private static string Loaded => string.Join(" ", QuestionManager.instance.LoadedQuestions.OrderBy(q => q.question.numericId).Select(q => q.transform.parent.name[0] + "" + q.question.numericId));

    private static string Answers(string file) => Path.Combine(Paths.answersDirPath, Path.GetFileNameWithoutExtension(file));

    [Fact]
    public void NextShowsTheEnabledQuestionsOfTheCategoryAndDisabilities()
    {
        Questions("Pytania cech", false);
        Assert.Equal("w1 w2 w3", Loaded);

        Questions("Pytania otoczenia", true, "toggleAuditory", "toggleIntelectual");
        Assert.Equal("o5 i6 w7", Loaded);

        // Turning physical and sight off as well leaves no question, so Next is refused and the
        // category view stays.
        var none = App.Run("click buttonWorkEnvironmentQuestionsViewBack", "click buttonCategoryViewBack", "click togglePhysical", "click toggleSight", "click buttonDisabilityViewNext", "click buttonCategoryViewNext", "show");
        Assert.Contains("message \"Nie znaleziono żadnych pytań spełniających podane warunki. Zmień preferencje i spróbuj ponownie\"", none);
        Assert.Contains("  selectCategoryView\n", none);
    }

    [Fact]
    public void AnswersAndDependentQuestionsFollowTheExpectedAnswer()
    {
        Questions("Odpowiedzi", false);
        // No on the first question shows question 2 inside its subQuestionsContainer, and this
        // category offers no skip toggle.
        var wrong = App.Run("click toggleNo#1", "type comments#1 za niskie", "show");
        Assert.Contains("comments input=\"za niskie\"", wrong);
        Assert.Contains("subQuestionsContainer\n        content \"2. Czy blat biurka ma regulowaną wysokość?\"\n        seeDocButton\n        background", wrong);
        Assert.DoesNotContain("toggleSkip", wrong);
        // Color has no Equals of its own, so Assert.Equal compares r, g, b and a exactly against
        // gray's 0.5, 0.5, 0.5, 1.
        Assert.Equal(Color.gray, QuestionManager.instance.LoadedQuestions[1].GetComponentsInChildren<UnityEngine.UI.Text>()[0].color);

        // With Yes on question 1, question 2 shows as an ordinary row with its own toggles and
        // comments field.
        var right = App.Run("click toggleYes#1", "show");
        Assert.Contains("toggleYes [x]\n            toggleNo [ ]\n        content \"1.", right);
        Assert.Contains("toggleNo [ ]\n        content \"2. Czy blat biurka ma regulowaną wysokość?\"\n        comments", right);

        Assert.Contains("toggleSkip [x]", App.Run("click buttonWorkCharacteristicsQuestionsViewBack", "click toggleOtoczeniePracy", "click buttonCategoryViewNext", "click toggleSkip#1", "show"));
    }

    [Fact]
    public void DuplicateAddsAnAnsweredCopyUnderTheQuestion()
    {
        Questions("Duplikaty", false);
        // After duplicating, toggleNo#2 belongs to the copy; only the copy turns No, and the
        // original stays unticked.
        var shown = App.Run("click duplicateQuestionButton#1", "click toggleNo#2", "show");
        Assert.Contains("toggleNo [ ]\n        content \"1. Czy stanowisko pracy można dostosować do wzrostu pracownika?\"", shown);
        Assert.Contains("toggleNo [x]\n        content \"1. Czy stanowisko pracy można dostosować do wzrostu pracownika?\"", shown);
        Assert.Equal("w1 w1 w2 w3", Loaded);
        Assert.Contains("content \"3. Czy w pomieszczeniu panuje hałas utrudniający rozmowę?\"\n        comments input=\"\"\n        background", shown);
    }

    [Fact]
    public void AnswersAndCopiesComeBackWhenTheListIsOpenedAgain()
    {
        var file = Questions("Powrót", false);
        // The rows are w1, its copy, w2 and w3, so toggleNo#4 answers question 3.
        App.Run("click toggleYes#1", "type comments#1 regulowane", "click duplicateQuestionButton#1", "click toggleNo#2", "click toggleNo#4", "click buttonWorkCharacteristicsQuestionsViewBack");
        // The copy is index 1 and keeps its own answer with an empty comment.
        Assert.Equal("{\"C\":\"\",\"A\":2}", File.ReadAllText(Path.Combine(Answers(file), "cp-wysokosc.1.json")));

        App.Choose("Powrót");
        var shown = App.Run("click buttonControlListsNext", "click additionalRemarksNext", "click buttonDisabilityViewNext", "click buttonCategoryViewNext", "show");
        Assert.Equal("w1 w1 w2 w3", Loaded);
        Assert.Contains("toggleYes [x]\n            toggleNo [ ]\n        content \"1. Czy stanowisko pracy można dostosować do wzrostu pracownika?\"\n        comments input=\"regulowane\"", shown);
        Assert.Contains("toggleYes [ ]\n            toggleNo [x]\n        content \"1.", shown);
    }

    [Fact]
    public void ANotApplicableAnswerIsSaved()
    {
        var file = Questions("Nie dotyczy", true);
        App.Run("click toggleSkip#1", "click buttonWorkEnvironmentQuestionsViewBack");
        // Only the skipped question writes a file; unanswered questions write none.
        Assert.Equal(new[] { "ot-dojscie.0.json" }, Directory.GetFiles(Answers(file)).Select(Path.GetFileName));
    }

    [Fact]
    public void ResultsHighlightTheUnansweredThenCountTheProblems()
    {
        Questions("Wyniki", false);
        var missing = App.Run("click toggleYes#1", "click buttonWorkCharacteristicsQuestionsViewNext", "show");
        Assert.Contains("message \"Aby kontynuować trzeba udzielić odpowiedzi na wszystkie pytania\"", missing);
        // Split gives one more part than there are matches, so two highlighted backgrounds mean
        // the two unanswered questions.
        Assert.Equal(2, missing.Split("background alpha=1").Length - 1);

        var results = App.Run("click okButton", "click toggleNo#2", "click toggleYes#3", "click buttonWorkCharacteristicsQuestionsViewNext", "show");
        // Question 1's Yes matches its expected Tak, as the report test shows, so the two problems
        // are question 2's No and question 3's Yes, whose expected answer is Nie.
        Assert.Contains("foundProblemsText \"Liczba znalezionych problemów: 2\"", results);
    }

    [Fact]
    public void ReportIsWrittenToTheReportsFolder()
    {
        Questions("Raport", false, "toggleAuditory");
        var shown = App.Run("click toggleYes#1", "type comments#1 biurko 72 cm", "click toggleYes#2", "click toggleYes#3", "click buttonWorkCharacteristicsQuestionsViewNext", "click resultsViewNext", "show");
        Assert.Contains("message \"Pomyślnie wygenerowano raport.\"", shown);
        // Single requires exactly one report whose name ends in ' - Raport.html'.
        var html = File.ReadAllText(Directory.GetFiles(Paths.reportsPath, "* - Raport.html").Single());
        Assert.Contains(" dla 'Raport'</h1>", html);
        Assert.Equal(3, html.Split("<img src=\"data:image/jpeg;base64,").Length - 1);
        Assert.Contains("<h2>1. Czy stanowisko pracy można dostosować do wzrostu pracownika?</h2>\nUdzielona odpowiedź: Tak<br>\nPoprawna odpowiedź: Tak<br>\nStrona w ramowych wytycznych: 12<br>\nUwagi: biurko 72 cm<br>", html);
        // A wrong answer is marked with class 'wrong', and this entry has no page or remarks
        // lines.
        Assert.Contains("<li class='wrong'>\n<h2>3. Czy w pomieszczeniu panuje hałas utrudniający rozmowę?</h2>\nUdzielona odpowiedź: Tak<br>\nPoprawna odpowiedź: Nie<br>\n</li>", html);

        Questions("Raport/błąd", false);
        // A list name with a slash must make saving the report fail with the unknown-error
        // message.
        var failed = App.Run("click toggleYes#1", "click toggleYes#2", "click toggleYes#3", "click buttonWorkCharacteristicsQuestionsViewNext", "click resultsViewNext", "show");
        Assert.Contains("message \"Wystąpił nieznany błąd, nie udało się zapisać raportu do pliku.\"", failed);
    }
}
