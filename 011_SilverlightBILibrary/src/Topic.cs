using System.Collections.Generic;

namespace SilverlightBI.Library
{
    /// <summary>
    /// A topic of a help file's table of contents: its name, the page it opens and its sub-topics,
    /// as the help viewer's tree binds them.
    /// </summary>
    public class Topic
    {
        public string Name { get; set; }
        public string FileName { get; set; }
        public List<Topic> SubTopics { get; set; }
    }
}
