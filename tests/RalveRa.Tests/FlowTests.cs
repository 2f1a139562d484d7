/*
 * Drives a survey flow through the launched app's text screen, with taps and typing by item
 * number, and checks both the screens shown and what the test server receives. One test completes
 * a flow and inspects the sent answers; the other walks back through it and checks that leaving
 * sends nothing.
 */
using System.Linq;
using RalveRa;
using RalveRa.Views;
using Xunit;

public class FlowTests
{
    [Fact]
    public void TaskStartedFromHomeSendsTheAnswerOfEveryStepAndReturnsHome()
    {
        var phone = TestServer.Launch();

        // Item 4 is the first card's button, following the four-items-per-card numbering on the
        // home page.
        var screen = phone.Run("tap 4");
        Assert.IsType<FlowProcessSurveyPage>(phone.Page);
        Assert.StartsWith("== Daily symptoms", screen);
        Assert.Contains("label \"Step 1 of 3\"\n[3] label \"Pain\"", screen);
        // Types "3" into item 5, the step's entry; item 6 then advances.
        phone.Run("type 5 3");
        Assert.Contains("label \"Step 2 of 3\"\n[3] label \"Fatigue\"", phone.Run("tap 6"));
        phone.Run("type 5 6");
        phone.Run("tap 6");
        phone.Run("type 5 slept badly");
        phone.Run("tap 6");

        Assert.IsType<HomePage>(phone.Page);
        var sent = TestServer.Instance.FlowAnswers.Last();
        Assert.Equal("Daily symptoms", (string)sent["flow"]);
        // Answers are keyed per step and keep the order in which the steps were answered.
        Assert.Equal("{\"pain\":\"3\",\"fatigue\":\"6\",\"notes\":\"slept badly\"}", sent["answers"].ToJsonString());
    }

    [Fact]
    public void BackShowsThePreviousStepWithItsAnswerAndLeavesTheFlowFromTheFirstStep()
    {
        var phone = TestServer.Launch();
        var sentBefore = TestServer.Instance.FlowAnswers.Count;
        // Item 8 is the second card's button.
        phone.Run("tap 8");
        var page = (FlowProcessSurveyPage)phone.Page;
        var canQuitChanges = 0;
        // Counts only CanQuitFlow notifications, to check how often that flag flips.
        page.ViewModel.PropertyChanged += (sender, args) => canQuitChanges += args.PropertyName == "CanQuitFlow" ? 1 : 0;
        phone.Run("type 5 7");
        phone.Run("tap 6");
        Assert.False(page.ViewModel.CanQuitFlow);

        var screen = phone.Run("back");

        Assert.Same(page, phone.Page);
        Assert.Contains("label \"Step 1 of 2\"\n[3] label \"Hours\"", screen);
        Assert.Contains("entry \"7\"", screen);
        Assert.True(page.ViewModel.CanQuitFlow);
        // Two notifications: false on moving to step 2, true on returning to step 1.
        Assert.Equal(2, canQuitChanges);
        phone.Run("back");
        Assert.IsType<HomePage>(phone.Page);
        // Leaving from the first step sends no answers.
        Assert.Equal(sentBefore, TestServer.Instance.FlowAnswers.Count);
    }
}
