/*
 * Exercises the checklist flow end to end through App: creating, reopening, copying and deleting
 * lists, and opening the calculators from the menu. App.NewList fills the form, runs any further
 * commands given to it and returns the new list's file path. App.Choose picks a saved list by its
 * name. The checks read both what show prints and the files under Paths.controlListsPath and
 * Paths.answersDirPath, where each list's answers sit in a folder named after its file without the
 * extension.
 */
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

        // The start screen is the action menu with begin and load buttons, and the loading bar
        // must not show.
        Assert.Contains("  selectActionView\n    beginButton\n    loadButton\n", output);
        Assert.DoesNotContain("loadingBar", output);
    }

    [Fact]
    public void NewListRefusesAShortNameAndSavesItsFile()
    {
        App.Open(1);
        // Two letters is under the three-letter minimum, so the message appears and the form stays
        // on the remarks view.
        var refused = App.Run("click beginButton", "type additionalRemarksName ab", "click additionalRemarksNext", "show");
        Assert.Contains("message \"Nazwa nie może być krótsza niż 3 znaki\"", refused);
        Assert.Contains("additionalRemarksView", refused);

        var file = App.NewList("Biuro rachunkowe", "Księgowa", "Parter, wejście od podwórza");
        // Compared as exact text, so the key order and the unescaped Polish letters must match
        // too.
        var saved = "{\"Name\":\"Biuro rachunkowe\",\"CompanyType\":\"Księgowa\",\"AdditionalRemarks\":\"Parter, wejście od podwórza\",\"Disabilities\":30,\"QuestionCategory\":1}";
        Assert.Equal(saved, File.ReadAllText(file));

        // Begin after a loaded list starts another list and leaves the loaded one as it was.
        App.Choose("Biuro rachunkowe");
        var lists = Directory.GetFiles(Paths.controlListsPath).Length;
        // Next opens the loaded list and Back returns to the menu, so Begin then starts a fresh
        // list that must add exactly one file.
        App.Run("click buttonControlListsNext", "click additionalRemarksBack", "click beginButton", "type additionalRemarksName Biuro nowe", "click additionalRemarksNext");
        Assert.Equal(saved, File.ReadAllText(file));
        Assert.Equal(lists + 1, Directory.GetFiles(Paths.controlListsPath).Length);
    }

    [Fact]
    public void SavedListFillsTheFormAndKeepsOneRow()
    {
        // Clicking toggleAuditory turns it off and toggleOtoczeniePracy chooses that category; the
        // Back chain then leaves the form for the menu.
        App.NewList("Magazyn", "Magazynier", "", "click toggleAuditory", "click buttonDisabilityViewNext", "click toggleOtoczeniePracy", "click buttonCategoryViewNext",
            "click buttonWorkEnvironmentQuestionsViewBack", "click buttonCategoryViewBack", "click buttonDisabilityViewBack", "click additionalRemarksBack");

        // Chosen again in the same run, then after a new start.
        foreach (var open in new[] { false, true })
        {
            App.Choose("Magazyn", open);
            var form = App.Run("click buttonControlListsNext", "show");
            Assert.Contains("additionalRemarksName input=\"Magazyn\"", form);
            Assert.Contains("additionalRemarksType input=\"Magazynier\"", form);
            var choices = App.Run("click additionalRemarksNext", "show", "click buttonDisabilityViewNext", "show");
            // The saved choices come back: auditory stays off, intellectual stays on, and the
            // environment category stays chosen.
            Assert.Contains("toggleAuditory [ ]\n    toggleIntelectual [x]", choices);
            Assert.Contains("toggleCechyPracy [ ]\n    toggleOtoczeniePracy [x]", choices);
        }

        var rows = App.Run("click buttonCategoryViewBack", "click buttonDisabilityViewBack", "click additionalRemarksBack", "click loadButton", "show");
        // Though the list was opened twice, it has only one row in the load view.
        Assert.Single(rows.Split('\n'), l => l.Contains("label \"Magazyn\""));
    }

    [Fact]
    public void CopyAsksANameAndCopiesTheFileAndAnswers()
    {
        var original = App.NewList("Hala", "Magazynier", "", "click toggleSight", "click buttonDisabilityViewNext", "click buttonCategoryViewNext", "click toggleYes#1", "click buttonWorkCharacteristicsQuestionsViewBack");
        var copies = new List<string>();

        foreach (var (name, file) in new[] { ("Hala", original), ("Recepcja", App.NewList("Recepcja", "", "")) })
        {
            App.Choose(name);
            // Pressing OK with no name typed gives the empty-name message.
            var empty = App.Run("click buttonControlListsCopy", "click okButton", "show");
            Assert.Contains("message \"Nazwa nie może być pusta\"", empty);
            var before = Directory.GetFiles(Paths.controlListsPath);
            // OK first closes that message, and then the copy is tried again with a name.
            var shown = App.Run("click okButton", "click buttonControlListsCopy", "type input Kopia " + name, "click okButton", "show");
            var copy = Directory.GetFiles(Paths.controlListsPath).Except(before).Single();
            // The copy's file must differ from the original only by its name.
            Assert.Equal(File.ReadAllText(file).Replace(name, "Kopia " + name), File.ReadAllText(copy));
            Assert.Equal("Kopia " + name, ControlListManager.instance.currentControlList.Name);
            Assert.Contains("toggle [x]\n        label \"Kopia " + name + "\"", shown);
            copies.Add(Path.Combine(Paths.answersDirPath, Path.GetFileNameWithoutExtension(copy)));
        }
        var answers = Path.Combine(Paths.answersDirPath, Path.GetFileNameWithoutExtension(original));
        // The copy of Hala, which has an answer, gets the same answer files; Recepcja has none, so
        // its copy gets no answers folder.
        Assert.Equal(Directory.GetFiles(answers).Select(File.ReadAllText), Directory.GetFiles(copies[0]).Select(File.ReadAllText));
        Assert.Contains("cp-wysokosc.0.json", Directory.GetFiles(copies[0]).Select(Path.GetFileName));
        Assert.False(Directory.Exists(copies[1]));
    }

    [Fact]
    public void DeleteAsksThenRemovesTheListOnYesOnly()
    {
        var file = App.NewList("Portiernia", "", "", "click buttonDisabilityViewNext", "click buttonCategoryViewNext", "click toggleYes#1", "click buttonWorkCharacteristicsQuestionsViewBack",
            "click buttonCategoryViewBack", "click buttonDisabilityViewBack", "click additionalRemarksBack", "click loadButton");
        var answers = Path.Combine(Paths.answersDirPath, Path.GetFileNameWithoutExtension(file));

        // No must keep both the file and its answers, and the text after the last popupView must
        // still list the row.
        var asked = App.Run("click buttonControlListsRemove", "show", "click noButton", "show");
        Assert.Contains("message \"Na pewno chcesz bezpowrotnie usunąć listę 'Portiernia'?\"\n    yesButton\n    noButton", asked);
        Assert.True(File.Exists(file) && Directory.Exists(answers));
        Assert.Contains("label \"Portiernia\"", asked.Substring(asked.LastIndexOf("popupView")));

        var removed = App.Run("click buttonControlListsRemove", "click yesButton", "show", "pause");
        // Yes removes both the list file and its answers folder.
        Assert.False(File.Exists(file) || Directory.Exists(answers));
        Assert.DoesNotContain("label \"Portiernia\"", removed);

        // Deleting the first row selects the next one.
        App.NewList("Dyżurka", "", "");
        App.Open(1);
        // After a restart with Open(1), the first row is deleted, and a row must still be ticked.
        Assert.Contains("toggle [x]", App.Run("click loadButton", "click buttonControlListsRemove", "click yesButton", "show"));
    }

    [Fact]
    public void CalculatorsOpenThroughTheLoaderAndGoBack()
    {
        App.Open(1);
        var calculators = App.Run("click calculatorsButton", "show");
        Assert.Contains("  View0_WybierzKalkulator\n    Calc0Button\n", calculators);
        Assert.DoesNotContain("selectActionView", calculators);
        // Assert.Equal with precision 3 rounds both values to three places, so the bar must read
        // 0.990.
        Assert.Equal(0.99f, Object.FindObjectOfType<SceneLoader>().loadingBar.value, 3);

        Assert.Contains("  selectActionView\n    beginButton\n", App.Run("click BackButton", "show"));
    }
}
