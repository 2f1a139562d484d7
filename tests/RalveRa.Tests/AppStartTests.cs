/*
 * Launches the app against the shared test server and checks that the home page shows one card for
 * each Task element of the embedded Tasks.xml, in file order.
 */
using System.Xml.Linq;
using RalveRa;
using Xunit;

public class AppStartTests
{
    [Fact]
    public void MainActivityStartsOnTheHomePageWithOneCardPerTaskOfTheDataFile()
    {
        var phone = TestServer.Launch();

        Assert.IsType<HomePage>(phone.Page);
        var screen = phone.Screen();
        var number = 0;
        foreach (var task in XDocument.Load(typeof(App).Assembly.GetManifestResourceStream("Tasks.xml")).Root.Elements("Task"))
        {
            // Each card takes four consecutive numbered items (name, image, description, button),
            // so the numbering continues across cards.
            Assert.Contains($"-- row\n[{++number}] label \"{task.Attribute("Name").Value}\"\n[{++number}] image {task.Attribute("ImageFlow").Value}\n"
                + $"[{++number}] label \"{task.Attribute("DescriptionFlow").Value}\"\n[{++number}] button \"{task.Attribute("ButtonTitle").Value}\" text", screen);
        }
        // Four items per card make 8 mean exactly two tasks.
        Assert.Equal(8, number);
    }
}
