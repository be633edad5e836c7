using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ListTests
{
    [Fact]
    public void StartOpensTheChecklistMenu()
    {
        var output = App.Host(Path.GetRandomFileName(), "show");

        Assert.Contains("  selectActionView\n    beginButton\n    loadButton\n", output);
        Assert.DoesNotContain("loadingBar", output);
    }

    [Fact]
    public void NewListRefusesAShortNameAndSavesItsFile()
    {
        App.Open(1);
        var refused = App.Run("click beginButton", "type additionalRemarksName ab", "click additionalRemarksNext", "show");
        Assert.Contains("message \"Nazwa nie może być krótsza niż 3 znaki\"", refused);
        Assert.Contains("additionalRemarksView", refused);

        var file = App.NewList("Biuro rachunkowe", "Księgowa", "Parter, wejście od podwórza");
        Assert.Equal("{\"Name\":\"Biuro rachunkowe\",\"CompanyType\":\"Księgowa\",\"AdditionalRemarks\":\"Parter, wejście od podwórza\",\"Disabilities\":30,\"QuestionCategory\":1}", File.ReadAllText(file));
    }

    [Fact]
    public void SavedListFillsTheFormAndKeepsOneRow()
    {
        App.NewList("Magazyn", "Magazynier", "", "click toggleAuditory", "click buttonDisabilityViewNext", "click toggleOtoczeniePracy", "pause");

        App.Choose("Magazyn");
        var form = App.Run("click buttonControlListsNext", "show");
        Assert.Contains("additionalRemarksName input=\"Magazyn\"", form);
        Assert.Contains("additionalRemarksType input=\"Magazynier\"", form);
        var choices = App.Run("click additionalRemarksNext", "show", "click buttonDisabilityViewNext", "show");
        Assert.Contains("toggleAuditory [ ]\n    toggleIntelectual [x]", choices);
        Assert.Contains("toggleCechyPracy [ ]\n    toggleOtoczeniePracy [x]", choices);

        var rows = App.Run("click buttonCategoryViewBack", "click buttonDisabilityViewBack", "show");
        Assert.Single(rows.Split('\n'), l => l.Contains("label \"Magazyn\""));
    }

    [Fact]
    public void CopyAsksANameAndCopiesTheFileAndAnswers()
    {
        var original = App.NewList("Hala", "", "", "click buttonDisabilityViewNext", "click buttonCategoryViewNext", "click toggleYes#1", "click buttonWorkCharacteristicsQuestionsViewBack");
        App.NewList("Recepcja", "", "");
        var copies = new List<string>();

        foreach (var name in new[] { "Hala", "Recepcja" })
        {
            App.Choose(name);
            var empty = App.Run("click buttonControlListsCopy", "click okButton", "show");
            Assert.Contains("message \"Nazwa nie może być pusta\"", empty);
            var before = Directory.GetFiles(Paths.controlListsPath);
            var shown = App.Run("click okButton", "click buttonControlListsCopy", "type input Kopia " + name, "click okButton", "show");
            var copy = Directory.GetFiles(Paths.controlListsPath).Except(before).Single();
            Assert.Contains("\"Name\":\"Kopia " + name + "\"", File.ReadAllText(copy));
            Assert.Equal("Kopia " + name, ControlListManager.instance.currentControlList.Name);
            Assert.Contains("toggle [x]\n        label \"Kopia " + name + "\"", shown);
            copies.Add(Path.Combine(Paths.answersDirPath, Path.GetFileNameWithoutExtension(copy)));
        }
        var answers = Path.Combine(Paths.answersDirPath, Path.GetFileNameWithoutExtension(original));
        Assert.Equal(Directory.GetFiles(answers).Select(File.ReadAllText), Directory.GetFiles(copies[0]).Select(File.ReadAllText));
        Assert.Contains("cp-wysokosc.0.json", Directory.GetFiles(copies[0]).Select(Path.GetFileName));
        Assert.False(Directory.Exists(copies[1]));
    }

    [Fact]
    public void DeleteAsksThenRemovesTheListOnYesOnly()
    {
        var file = App.NewList("Portiernia", "", "", "click buttonDisabilityViewNext", "click buttonCategoryViewNext", "click toggleYes#1", "click buttonWorkCharacteristicsQuestionsViewBack", "click buttonCategoryViewBack", "click buttonDisabilityViewBack");
        var answers = Path.Combine(Paths.answersDirPath, Path.GetFileNameWithoutExtension(file));

        var asked = App.Run("click buttonControlListsRemove", "show", "click noButton", "show");
        Assert.Contains("message \"Na pewno chcesz bezpowrotnie usunąć listę 'Portiernia'?\"\n    yesButton\n    noButton", asked);
        Assert.True(File.Exists(file) && Directory.Exists(answers));
        Assert.Contains("label \"Portiernia\"", asked.Substring(asked.LastIndexOf("popupView")));

        var removed = App.Run("click buttonControlListsRemove", "click yesButton", "show", "pause");
        Assert.False(File.Exists(file) || Directory.Exists(answers));
        Assert.DoesNotContain("label \"Portiernia\"", removed);
    }

    [Fact]
    public void CalculatorsOpenThroughTheLoaderAndGoBack()
    {
        App.Open(1);
        var calculators = App.Run("click calculatorsButton", "show");
        Assert.Contains("  View0_WybierzKalkulator\n    Calc0Button\n", calculators);
        Assert.DoesNotContain("selectActionView", calculators);
        Assert.Equal(0.99f, Object.FindObjectOfType<SceneLoader>().loadingBar.value, 3);

        Assert.Contains("  selectActionView\n    beginButton\n", App.Run("click BackButton", "show"));
    }
}
