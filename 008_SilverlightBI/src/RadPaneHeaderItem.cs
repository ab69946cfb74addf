using System;

namespace SilverlightBI
{
    /// <summary>What a tool pane's or page's header shows (HomePage's pane header templates bind to it): its name and icon.</summary>
    public class RadPaneHeaderItem
    {
        public string DisplayName { get; set; }

        public Uri Source { get; set; }
    }
}
