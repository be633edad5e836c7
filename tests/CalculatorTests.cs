/*
 * Drives the calculator screens through App commands and checks the text that show prints, where
 * each tree level is indented two more spaces and a text value follows its object's name in
 * quotes. Each test starts with App.Open(2), then clicks, types and selects by object name. What
 * is typed stays in place between App.Run calls, so later checks build on earlier input. Results
 * turns expected texts into the consecutive lines name0, name1 and so on, and Menu is the start of
 * the chooser that every PrevBtn chain must lead back to.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CalculatorTests
{
    /// <summary>
    /// The chooser view at depth 1 with its first button at depth 2, as show prints them.
    /// </summary>
    const string Menu = "  View0_WybierzKalkulator\n    Calc0Button\n";

    /// <summary>The lines that show prints for name0, name1, ... holding these texts, depth levels deep.</summary>
    static string Results(string name, int depth, params string[] texts) =>
        string.Join("\n" + new string(' ', depth * 2), texts.Select((text, i) => name + i + " \"" + text + "\""));

    [Fact]
    public void InfoAndConditionsButtonsShowTheirTexts()
    {
        App.Open(2);
        var view = Object.FindObjectOfType<CalculatorsView>();
        var menu = view.View0_WybierzKalkulator;
        // Each info button must open popupView whose message is exactly that menu text; okButton
        // closes it before the next button is tried.
        foreach (var (button, text) in new[] { ("Calc1InfoButton", menu.Calc1Info), ("Calc2AInfoButton", menu.Calc2AInfo), ("Calc2BInfoButton", menu.Calc2BInfo), ("Calc3InfoButton", menu.Calc3Info) })
            Assert.Contains("popupView\n    message \"" + text + "\"\n    okButton", App.Run("click " + button, "show", "click okButton"));

        // Both screens of calculator 1 must show the same conditions text: first from screen 0,
        // then from screen 1 after NextBtn.
        var conditions = "popupView\n    message \"" + view.Calc1_WplatyObowiazkowe.listaSchorzenSzczegolnych + "\"";
        Assert.Contains(conditions, App.Run("click Calc1Button", "click Screen0_ListaSchorzenBtn", "show", "click okButton"));
        Assert.Contains(conditions, App.Run("click NextBtn", "click Screen1_ListaSchorzenBtn", "show"));
    }

    [Fact]
    public void Calc0RecomputesItsSixResultsAsItsFieldsChange()
    {
        App.Open(2);
        // D4 = 0.06 × 100 = 6, C4 = 6 − 2 = 4, N7 = 0.4065 × 6000 = 2439, N9 = 2439 × 4 − 500 = 9256,
        // N4 = 2 / 100, N6 = 0.5 × 6 × 2439 = 7317, N10 = 12 × 9256.
        var first = App.Run("click Calc0Button", "type Field0_Input 6000", "type Field1_Input 100", "type Field2_Input 2", "type Field3_Input 500", "show");
        Assert.Contains("MoneyGoingToPFRON_Text \"9256 PLN\"\n    EmplymentRate_Text \"2%\"\n    RequiredNumberOfON_Text \"6\"\n    RequiredNumberOfJobs_Text \"4\"\n    MaximumDiscount_Text \"7317 PLN\"\n    EstimatedAnnualMoneyGoingToPFRON_Text \"111072 PLN\"", first);

        // D4 = 3, C4 = 1, N9 = 2439 − 500 = 1939, N4 = 2 / 50, N6 = 0.5 × 3 × 2439 = 3658.5, N10 = 12 × 1939.
        var second = App.Run("type Field1_Input 50", "show");
        // Only Field1 is typed again; 6000, 2 and 500 still hold from the first run, so N7 stays
        // 2439, and 23268 = 12 × 1939.
        Assert.Contains("MoneyGoingToPFRON_Text \"1939 PLN\"\n    EmplymentRate_Text \"4%\"\n    RequiredNumberOfON_Text \"3\"\n    RequiredNumberOfJobs_Text \"1\"\n    MaximumDiscount_Text \"3658.5 PLN\"\n    EstimatedAnnualMoneyGoingToPFRON_Text \"23268 PLN\"", second);

        Assert.Contains(Menu, App.Run("click PrevBtn", "show"));
    }

    [Fact]
    public void Calc1FiltersInputAndScreen1UsesScreen0sFigures()
    {
        App.Open(2);
        var screen0 = App.Run("click Calc1Button", "type Screen0_Field0 250", "type Screen0_Field2 2", "type Screen0_Field3 1", "type Screen0_Field4 1",
            "type Screen0_Field5 --5", "type Screen0_Field6 1", "type Screen0_Field8 3a000,2.5-", "show");
        // C6 = 2 + 1 + 1 + 1 + 0 = 5; C14 = 0.06 × 250 − (3 × 0 + 2 × 1 + 5) = 8; C17 = 0.4065 × 8 × 3000.25 = 9756.813.
        Assert.Contains("Screen0_Field0 input=\"250\"\n      Screen0_Field1 input=\"5\"", screen0);
        // Of the two typed minus signs only one is kept.
        Assert.Contains("Screen0_Field5 input=\"-5\"", screen0);
        // 3a000,2.5- must read 3000.25: the letter and the trailing minus are dropped, and the
        // comma and dot yield a single decimal point; 9756.813 prints as 9756.81 PLN.
        Assert.Contains("Screen0_Field8 input=\"3000.25\"\n      Screen0_ListaSchorzenBtn\n      " + Results("Screen0_Result", 3, "8", "9756.81 PLN"), screen0);

        var screen1 = App.Run("click NextBtn", "type Screen1_Field0 2", "type Screen1_Field4 1", "show");
        // C20 = 2 + 1 = 3; C27 = 0.06 × (250 + 3) − (3 × 0 + 2 × (1 + 1) + 3 + 5) = 3.18;
        // C28 = 0.4065 × 3.18 × 3000.25 = 3878.333; C31 = 9756.813 − 3878.333 = 5878.480.
        Assert.Contains("Screen1_Field6 input=\"3\"\n      Screen1_ListaSchorzenBtn\n      " + Results("Screen1_Result", 3, "3.18", "3878.33 PLN", "5878.48 PLN"), screen1);
        // Screen 1 replaces screen 0, and as the last screen it has no NextBtn.
        Assert.DoesNotContain("Screen0", screen1);
        Assert.DoesNotContain("NextBtn", screen1);

        // PrevBtn from screen 1 brings back screen 0 with both navigation buttons; a second
        // PrevBtn reaches the menu.
        var back = App.Run("click PrevBtn", "show");
        Assert.Contains("    Screen0\n", back);
        Assert.Contains("    PrevBtn\n    NextBtn\n", back);
        Assert.DoesNotContain("Screen1", back);
        Assert.Contains(Menu, App.Run("click PrevBtn", "show"));
    }

    [Fact]
    public void Calc2AAndCalc2BGiveTheirShareCappedByTheLevel()
    {
        App.Open(2);
        // Cost = 4000 × (1 + 0.0976 + 0.065 + 0.0119 + 0.0245 + 0.001) = 4800; 75% = 3600.
        var under = App.Run("click Calc2AButton", "type Field1 4000", "type Field2 1.19", "type Field3 2", "select Field0 5", "show");
        // Results expands to Result0 "1200 PLN", Result1 "3600 PLN" and Result2 "4800 PLN" on
        // consecutive lines; 1200 = 4800 − 3600.
        Assert.Contains(Results("Result", 2, "1200 PLN", "3600 PLN", "4800 PLN"), under); // cap 2 × 2400
        // Level 0 lowers the share to the cap of 900, leaving 4800 − 900 = 3900; the other fields
        // keep their values.
        Assert.Contains(Results("Result", 2, "3900 PLN", "900 PLN", "4800 PLN"), App.Run("select Field0 0", "show")); // cap 2 × 450

        // 90% = 4320, under the cap 2 × 2400.
        var b = App.Run("click PrevBtn", "click Calc2BButton", "select Field0 5", "show");
        // Only Field0 is chosen on 2B, yet the cost is still 4800, so the amounts typed on 2A
        // carry over; 4800 − 4320 = 480.
        Assert.Contains(Results("Result", 2, "480 PLN", "4320 PLN", "4800 PLN"), b);
        Assert.Contains(Menu, App.Run("click PrevBtn", "show"));
    }

    [Fact]
    public void Calc3GivesItsSixResultsFromFieldsTogglesAndLevel()
    {
        App.Open(2);
        // Field3 and Field4 are left for the clicks further down.
        App.Run("click Calc3Button", "type Field0 50000", "type Field1 1000", "type Field5 100", "select Field6 1", "type Field7 2000", "type Field8 0.0119", "type Field9 2");
        // n10 = 0.4065 × 2 × 100 = 81.3, n9 = 36 × 81.3; n12 = min(0.75 × 2000 × 1.2 = 1800, 1125), n8 = 36 × 1125;
        // no toggle on: n26 = 50000 − 1000.
        Assert.Contains(Results("Result", 2, "81.3PLN", "2926.8PLN", "40500PLN", "0PLN", "0PLN", "49000PLN"), App.Run("show"));
        // Field4 counts n8, Field3 counts n9: n26 = 50000 − (1000 + 40500 + 2926.8).
        Assert.Contains(Results("Result", 2, "81.3PLN", "2926.8PLN", "40500PLN", "40500PLN", "2926.8PLN", "5573.2PLN"), App.Run("click Field4", "click Field3", "show"));
        // Level 5 caps at 2400, so n12 = 1800: n8 = 64800 and n26 = 50000 − (1000 + 64800 + 2926.8).
        Assert.Contains(Results("Result", 2, "81.3PLN", "2926.8PLN", "64800PLN", "64800PLN", "2926.8PLN", "-18726.8PLN"), App.Run("select Field6 5", "show"));
        Assert.Contains(Menu, App.Run("click PrevBtn", "show"));
    }
}
