/*
 * Drives the account pages through the phone's text commands and checks their screens, their
 * navigation and the password resets the server records. Each test opens a view model, then taps
 * and types by the numbers Screen gives. Those numbers count only labels, links, images, entries
 * and buttons, in order, so a label that appears shifts every number after it.
 */
using System;
using System.IO;
using System.Linq;
using RalveRa;
using RalveRa.Views;
using Xamarin.Forms.Clinical6.Core;
using Xamarin.Forms.Clinical6.Core.ViewModels;
using Xunit;

public class AccountPageTests
{
    [Theory]
    [InlineData("ForgotPinEnterEmailViewModel", "ForgotPinEnterEmailRenderPage", "Forgot your password?")]
    [InlineData("ForgotPinEmailSentViewModel", "ForgotPinEmailSentRenderPage", "Check your email")]
    [InlineData("PasswordExpiredRenderViewModel", "PasswordExpiredRenderPage", "Password expired")]
    [InlineData("DisabledAccountRenderViewModel", "DisabledAccountGWPage", "Account inactive")]
    [InlineData("WithdrawnAccountRenderViewModel", "WithdrawnAccountPageRender", "Account inactive")]
    public void EachPageShowsItsTextsAndVersionAndItsPrivacyLinkOpensThePolicy(string viewModel, string page, string text)
    {
        var phone = TestServer.Launch();

        var screen = phone.Run("open " + viewModel);

        Assert.StartsWith($"== Sign in ({page})", screen);
        Assert.Contains($"label \"{text}\"", screen);
        Assert.Contains("label \"Version 1.0.0\"", screen);
        // A label with a gesture recognizer shows as a link, and each page must have exactly one
        // privacy link.
        var link = screen.Split('\n').Single(line => line.EndsWith("link \"Privacy policy\""));
        var output = new StringWriter();
        var console = Console.Out;
        // Tapping the link should write an open line with the policy address to standard output,
        // so that output is captured; finally restores the console even if the tap throws.
        Console.SetOut(output);
        try
        {
            // The number sits between the brackets: "[9] link ..." gives "tap 9".
            phone.Run("tap " + link.Substring(1, link.IndexOf(']') - 1));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains($"open {EnvironmentConfig.PrivacyPolicyUrl}\n", output.ToString());
        phone.Run("back");
        Assert.IsType<HomePage>(phone.Page);
    }

    [Fact]
    public void ResetPasswordOnTheExpiredPageOpensTheForgotPinEmailPage()
    {
        var phone = TestServer.Launch();
        phone.Run("open PasswordExpiredRenderViewModel");

        phone.Run("tap 6");

        Assert.IsType<ForgotPinEnterEmailRenderPage>(phone.Page);
    }

    [Fact]
    public void SendAsksTheServerForAResetOfEachAddressAndShowsTheEmailSentPage()
    {
        var phone = TestServer.Launch();
        phone.Run("open ForgotPinEnterEmailViewModel");

        phone.Run("type 5 a@b.example");
        phone.Run("tap 7");
        Assert.IsType<ForgotPinEmailSentRenderPage>(phone.Page);
        phone.Run("back");
        phone.Run("type 5 other@b.example");
        phone.Run("tap 7");

        Assert.IsType<ForgotPinEmailSentRenderPage>(phone.Page);
        // The server is shared, so its queue can hold earlier requests; only the last two are
        // compared, in order.
        Assert.Equal(new[] { "a@b.example", "other@b.example" }, TestServer.Instance.ResetRequests.TakeLast(2));
        phone.Run("back");
        phone.Run("tap 6");
        Assert.IsType<HomePage>(phone.Page);
    }

    [Fact]
    public void AddressIsCheckedBeforeAnythingIsSent()
    {
        var phone = TestServer.Launch();
        phone.Run("open ForgotPinEnterEmailViewModel");
        var sentBefore = TestServer.Instance.ResetRequests.Count;
        var viewModel = (ForgotPinEnterEmailViewModel)phone.Page.BindingContext;

        Assert.Contains("[7] button \"Send link\" text #FF757575 background #FFBDBDBD", phone.Screen());
        var screen = phone.Run("tap 7");
        // An empty address puts the error colour on the entry's frame and shows a message as [6],
        // which moves Send to [8].
        Assert.Contains("entry \"\" placeholder \"Email address\" border #FFCF5A5E\n[6] label \"Please enter your email address.\"", screen);
        Assert.True(viewModel.EmailError);

        Assert.Contains("[8] button \"Send link\" text #FFFFFFFF background #FF1E88E5", phone.Run("type 5 a@b"));
        screen = phone.Run("tap 8");
        // "a@b" has no dot after the @, so the pattern rejects it and nothing reaches the server.
        Assert.Contains("[6] label \"Please enter a valid email address.\"", screen);
        Assert.IsType<ForgotPinEnterEmailRenderPage>(phone.Page);
        Assert.Equal(sentBefore, TestServer.Instance.ResetRequests.Count);

        // Run trims the command, so the text becomes empty and Send turns grey again.
        phone.Run("type 5 ");
        Assert.Contains("button \"Send link\" text #FF757575 background #FFBDBDBD", phone.Screen());
    }

    [Fact]
    public void GoToSignInReturnsToTheRootPage()
    {
        var phone = TestServer.Launch();
        phone.Run("open PasswordExpiredRenderViewModel");
        phone.Run("open ForgotPinEmailSentViewModel");

        // The sixth element on the email-sent page is expected to pop to the root, past both
        // opened pages.
        phone.Run("tap 6");

        Assert.IsType<HomePage>(phone.Page);
    }
}
