/*
 * Loads the home page's tasks from the embedded XML resource when constructed. Its command opens a
 * task's survey page, passing that task along.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using RalveRa.Models;
using Xamarin.Forms;
using Xamarin.Forms.Clinical6.Core.ViewModels;

namespace RalveRa.ViewModels
{
    public class MyTasksRenderViewModel : BaseViewModel
    {
        public MyTasksRenderViewModel()
        {
            // GetManifestResourceStream gives null when no resource has exactly this name, and
            // XDocument.Load then throws.
            using (var stream = typeof(MyTasksRenderViewModel).Assembly.GetManifestResourceStream("Tasks.xml"))
            {
                // Each Task child of the root becomes a FlowTask and each of its Step children a
                // FlowStep, in document order; a missing attribute casts to null rather than
                // throwing.
                Tasks = XDocument.Load(stream).Root.Elements("Task").Select(task => new FlowTask
                {
                    Name = (string)task.Attribute("Name"),
                    ImageFlow = (string)task.Attribute("ImageFlow"),
                    DescriptionFlow = (string)task.Attribute("DescriptionFlow"),
                    ButtonTitle = (string)task.Attribute("ButtonTitle"),
                    Steps = task.Elements("Step").Select(step => new FlowStep
                    {
                        Id = (string)step.Attribute("Id"),
                        Title = (string)step.Attribute("Title"),
                        Question = (string)step.Attribute("Question")
                    }).ToList()
                }).ToList();
            }
            // The parameter is the chosen FlowTask; Push opens the page whose view model is
            // FlowProcessFillViewModel and hands the task to its Init.
            OnLoadFlowCommand = new Command<FlowTask>(async task => await Navigation.Push(typeof(FlowProcessFillViewModel), task));
        }

        public IList<FlowTask> Tasks { get; }

        public ICommand OnLoadFlowCommand { get; }
    }
}
