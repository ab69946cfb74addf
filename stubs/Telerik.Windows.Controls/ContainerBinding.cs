// Stand-ins for Telerik's ContainerBinding, TreeViewBindingCollection and the BindingCollection markup extension
// (Telerik.Windows.Controls), as the reports explorer's XAML declares them: how a tree's container of an item of
// ItemType binds (its children from the item's member ItemsSourceProvider, its parts' bindings DisplayMemberBindings,
// its header's Converter) and how the containers below it bind (RelatedBindings). BindingCollection makes the parts'
// bindings from their paths or takes the binding given (Value: the header text, ImagePath: the icon, AutomationId),
// keyed by part.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telerik.Windows.Controls
{
    public class ContainerBinding
    {
        public string ItemsSourceProvider { get; set; }
        public Type ItemType { get; set; }
        public IValueConverter Converter { get; set; }
        public IDictionary<string, BindingBase> DisplayMemberBindings { get; set; }
        public TreeViewBindingCollection RelatedBindings { get; set; }
    }

    public class TreeViewBindingCollection : Collection<ContainerBinding>
    {
    }

    public class BindingCollection : MarkupExtension
    {
        public string Value { get; set; }
        public object ImagePath { get; set; }
        public string AutomationId { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var bindings = new Dictionary<string, BindingBase>();
            foreach (var part in new[] { Tuple.Create("Value", (object)this.Value), Tuple.Create("ImagePath", this.ImagePath), Tuple.Create("AutomationId", (object)this.AutomationId) })
                if (part.Item2 is BindingBase)
                    bindings.Add(part.Item1, (BindingBase)part.Item2);
                else if (!string.IsNullOrEmpty(part.Item2 as string))
                    bindings.Add(part.Item1, new Binding((string)part.Item2));
            return bindings;
        }
    }
}
