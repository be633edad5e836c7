/*
 * UI tests that drive the app through scripted clicks, key presses, drags and touches, advance its
 * frames, and check the printed scene tree, component state or files written to disk. Each test
 * first builds its state through App.NewList, App.Open or App.Host. OpenGuidelines is shared by
 * the guidelines and touch tests. Input.touches and Application.isMobilePlatform are shared static
 * state, so the touch test clears them again when it ends.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void TabsSwitchTheEnvironmentPlacesWithASlide()
    {
        App.NewList("Zakładki", "", "", "click buttonDisabilityViewNext", "click toggleOtoczeniePracy", "click buttonCategoryViewNext");
        var inside = ViewManager.instance.insideBuildingQuestionsContainer;
        var outside = ViewManager.instance.outsideBuildingQuestionsContainer;
        // Switching the second tab by its Toggle rather than by a click lets a single Engine.Frame
        // show the slide part-way through.
        Object.FindObjectOfType<TabPaneGroup>().GetComponentsInChildren<Toggle>()[1].isOn = true;
        Engine.Frame();
        // Both containers are still off their rest positions, so they are mid-slide in opposite
        // directions; Program.Settle then finishes the motion before the tree is printed.
        Assert.InRange(inside.localPosition.x, 1f, 719f);
        Assert.InRange(outside.localPosition.x, -719f, -1f);
        Program.Settle();
        var shown = App.Run("show");
        Assert.Contains("insideBuildingQuestionsContainer\n      questionPrefab(Clone)", shown);
        Assert.DoesNotContain("outsideBuildingQuestionsContainer", shown);

        shown = App.Run("click outsideBuildingTab", "show");
        Assert.Contains("outsideBuildingQuestionsContainer\n      questionPrefab(Clone)", shown);
        Assert.DoesNotContain("insideBuildingQuestionsContainer", shown);
    }

    private static RamoweWytyczne OpenGuidelines()
    {
        App.NewList("Wytyczne", "", "", "click buttonDisabilityViewNext", "click buttonCategoryViewNext", "click seeDocButton#1");
        return Object.FindObjectOfType<RamoweWytyczne>();
    }

    [Fact]
    public void GuidelinesOpenTurnPanAndClose()
    {
        var guidelines = OpenGuidelines();
        // The page number is read back from the texture width, so a 120-wide texture counts as
        // page 12.
        int Page() => guidelines.image.sprite.texture.width / 10;
        Assert.Contains("  ramoweWytyczneView\n    image alpha=1\n", App.Run("show"));
        Assert.Equal(12, Page());
        App.Run("click rightButton");
        Assert.Equal(13, Page());
        // A third click asks for a page that has no asset, so an error is printed and the shown
        // page stays at 13.
        Assert.Contains("TextAsset not found: RamoweWytyczne/2014_08_26_Ramowe-page-014", App.Run("click rightButton"));
        Assert.Equal(13, Page());
        App.Run("click leftButton");
        Assert.Equal(12, Page());

        // Dragging from (100, 100) to (150, 80) moves the image by (50, -20).
        Assert.Contains("image alpha=1 at (50, -20, 0)", App.Run("drag 100 100 150 80", "show"));
        Assert.DoesNotContain("ramoweWytyczneView", App.Run("click closeButton", "show"));
    }

    [Fact]
    public void OnAPhoneOneFingerPansAndTwoPinchZoomWithinLimits()
    {
        var image = OpenGuidelines().image.transform;
        void Touches(params (float x, TouchPhase phase)[] fingers)
        {
            Input.touches.Clear();
            // Only the first finger carries an x delta of 10, and both fingers carry a y delta of
            // 5, which makes the one-finger pan land exactly at (10, 5).
            Input.touches.AddRange(fingers.Select((f, i) => new Touch { position = new Vector2(f.x, 100f), deltaPosition = new Vector2(i == 0 ? 10f : 0f, 5f), phase = f.phase }));
            Engine.Frame();
        }
        Application.isMobilePlatform = true;
        try
        {
            Touches((100f, TouchPhase.Moved));
            Assert.Equal(new Vector3(10f, 5f, 0f), image.localPosition);
            Touches((100f, TouchPhase.Moved), (200f, TouchPhase.Began));
            // Spreading the fingers from 100 apart to 250 apart gives a scale of 1.3; the next two
            // steps check that scale stops at 4 and 0.5.
            Touches((100f, TouchPhase.Moved), (350f, TouchPhase.Moved));
            Assert.Equal(1.3f, image.localScale.x, 4);
            Touches((100f, TouchPhase.Moved), (3000f, TouchPhase.Moved));
            Assert.Equal(4f, image.localScale.x);
            Touches((100f, TouchPhase.Moved), (101f, TouchPhase.Moved));
            Assert.Equal(0.5f, image.localScale.x);
        }
        finally
        {
            // The mobile flag and the touch list are static, so they are reset even when an assert
            // fails, which keeps later tests from starting in touch mode.
            Application.isMobilePlatform = false;
            Input.touches.Clear();
        }
    }

    [Fact]
    public void PauseAndQuitSaveTheOpenListAndAnswers()
    {
        var file = App.NewList("Pauza", "", "", "click toggleSight", "click buttonDisabilityViewNext", "click buttonCategoryViewNext", "click toggleYes#1", "pause", "resume");
        Assert.Contains("\"Disabilities\":26", File.ReadAllText(file));
        // Answers are stored under a folder named after the list file, with 1 recorded for Yes and
        // 2 for No.
        Assert.Equal("{\"C\":\"\",\"A\":1}", File.ReadAllText(Path.Combine(Paths.answersDirPath, Path.GetFileNameWithoutExtension(file), "cp-wysokosc.0.json")));

        var config = Path.GetRandomFileName();
        App.Host(config, "click beginButton", "type additionalRemarksName Wyjście", "click additionalRemarksNext", "click toggleSight", "click buttonDisabilityViewNext", "click buttonCategoryViewNext", "click toggleNo#1", "quit");
        // App.Host was given a random config name, so this run's data lives in a fresh folder
        // under the temp path.
        var data = Path.Combine(Path.GetTempPath(), config, "checklist-app");
        Assert.Contains("\"Disabilities\":26", File.ReadAllText(Directory.GetFiles(Path.Combine(data, "ControlLists")).Single()));
        Assert.Equal("{\"C\":\"\",\"A\":2}", File.ReadAllText(Directory.GetFiles(data, "cp-wysokosc.0.json", SearchOption.AllDirectories).Single()));
    }

    [Fact]
    public void F11WritesAScreenshotNamedByItsDateAndTime()
    {
        App.Open(1);
        var before = Directory.GetFiles(".", "screenshot_*.png");
        var now = DateTime.Now;
        App.Run("key F11");
        // Taking the list of files before the key press picks out only the new screenshot.
        var file = Directory.GetFiles(".", "screenshot_*.png").Except(before).Single();
        File.Delete(file);
        var taken = DateTime.ParseExact(Path.GetFileNameWithoutExtension(file).Substring("screenshot_".Length), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        // The name only holds whole seconds, so the lower bound allows one second before now.
        Assert.InRange(taken, now.AddSeconds(-1), DateTime.Now);
    }

    [Fact]
    public void ExitQuitsTheProgram()
    {
        var output = App.Host(Path.GetRandomFileName(), "click exitButton", "show");
        Assert.Contains("Saving all answers", output);
        Assert.DoesNotContain("selectActionView", output);
    }
}
