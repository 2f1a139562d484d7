/*
 * Binds two notifications to a ListView of AlertsViewCell rows. It checks the four labels each row
 * shows, and that tapping a row's X passes that row's notification to the archive command.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Clinical6SDK.Models;
using RalveRa;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

public class AlertsViewCellTests
{
    [Fact]
    public void ListOfNotificationsShowsEachAndArchivesTheTappedOne()
    {
        // The launch only starts the app; the returned phone is not used.
        TestServer.Launch();
        // The expected month and AM/PM text assume the invariant culture.
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        var notifications = new ObservableCollection<Notification>
        {
            new Notification { Title = "Visit reminder", Message = "Your visit is tomorrow.", CreatedAt = new DateTime(2026, 12, 1, 9, 5, 0) },
            new Notification { Title = "New survey", Message = "A survey is ready.", CreatedAt = new DateTime(2026, 12, 2, 18, 30, 0) }
        };
        object archived = null;
        // Records the argument and removes it, so the test sees both what was passed and the list
        // shrinking.
        var archive = new Command<Notification>(notification =>
        {
            archived = notification;
            notifications.Remove(notification);
        });
        var list = new ListView
        {
            ItemsSource = notifications,
            ItemTemplate = new DataTemplate(() =>
            {
                var cell = new AlertsViewCell { ArchiveCommand = archive };
                cell.SetBinding(AlertsViewCell.TitleProperty, "Title");
                cell.SetBinding(AlertsViewCell.MessageProperty, "Message");
                // "." binds the whole Notification, so the cell's item and the archive parameter
                // are the row's own object.
                cell.SetBinding(AlertsViewCell.ItemProperty, ".");
                cell.SetBinding(AlertsViewCell.ArchiveCommandParameterProperty, ".");
                return cell;
            })
        };

        var rows = Platform.Show(list).OfType<Label>().Select(label => label.Text).ToList();

        // Each row gives title, date, message and close mark; 2 Dec 2026 18:30 shows as "02 DEC
        // 2026 | 6:30 PM".
        Assert.Equal(new[]
        {
            "Visit reminder", "01 DEC 2026 | 9:05 AM", "Your visit is tomorrow.", "X",
            "New survey", "02 DEC 2026 | 6:30 PM", "A survey is ready.", "X"
        }, rows);
        var second = notifications[1];
        // The last X belongs to the second row.
        var close = Platform.Show(list).OfType<Label>().Where(label => label.Text == "X").Last();
        close.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(close);
        Assert.Same(second, archived);
        Assert.Single(notifications);
    }
}
