using System.Collections.Generic;

namespace RalveRa.Models
{
    // A task on the home page: what its card shows, and the steps of its survey.
    public class FlowTask
    {
        public string Name { get; set; }

        public string ImageFlow { get; set; }

        public string DescriptionFlow { get; set; }

        public string ButtonTitle { get; set; }

        public IList<FlowStep> Steps { get; set; }
    }

    public class FlowStep
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Question { get; set; }

        public string Answer { get; set; }

        public bool IsFirstStep { get; set; }
    }
}
