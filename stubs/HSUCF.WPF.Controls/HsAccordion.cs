// Stand-in for the outside UI framework's accordion menu (HSUCF.WPF.Controls): one group per item
// (header = the item's Name, above its entries), holding one HsButton per entry of the item's
// Children (Content = Name, Tag = ID, DataContext = the entry); the buttons' clicks bubble up to the
// accordion.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace HSUCF.WPF.Controls
{
    public class HsAccordion : Selector
    {
        public HsAccordion()
        {
            FrameworkElementFactory scroll = new FrameworkElementFactory(typeof(ScrollViewer));
            scroll.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            Template = new ControlTemplate(typeof(HsAccordion)) { VisualTree = scroll };
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new HsAccordionItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is HsAccordionItem;
        }
    }

    public class HsAccordionItem : HeaderedContentControl
    {
        public HsAccordionItem()
        {
            FrameworkElementFactory header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(HeaderProperty));
            FrameworkElementFactory content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ContentProperty));
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.AppendChild(header);
            panel.AppendChild(content);
            Template = new ControlTemplate(typeof(HsAccordionItem)) { VisualTree = panel };
            FrameworkElementFactory button = new FrameworkElementFactory(typeof(HsButton));
            button.SetBinding(ContentControl.ContentProperty, new Binding("Name"));
            button.SetBinding(FrameworkElement.TagProperty, new Binding("ID"));
            ItemsControl entries = new ItemsControl { ItemTemplate = new DataTemplate { VisualTree = button } };
            entries.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Children"));
            Content = entries;
            SetBinding(HeaderProperty, new Binding("Name"));
        }
    }
}
