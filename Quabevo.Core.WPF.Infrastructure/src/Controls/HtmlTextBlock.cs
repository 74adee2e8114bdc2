/*
 * Renders a string containing anchor tags as plain runs and clickable HyperlinkEx links,
 * rebuilding Inlines each time HtmlText changes; a null value leaves the block empty.
 */
namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    public class HtmlTextBlock : TextBlock
    {
        /// <summary>
        /// The "HtmlText" default is never parsed, because the change callback runs only when a
        /// value is set.
        /// </summary>
        public static DependencyProperty HtmlTextProperty =
           DependencyProperty.Register("HtmlText", typeof(string), typeof(HtmlTextBlock), new UIPropertyMetadata("HtmlText",
           OnHtmlTextChanged));

        public string HtmlText
        {
            get { return (string)GetValue(HtmlTextProperty); }
            set { SetValue(HtmlTextProperty, value); }
        }

        public static void OnHtmlTextChanged(
      DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            HtmlTextBlock textBlock = (HtmlTextBlock)s;
            textBlock.Inlines.Clear();

            object value = e.NewValue;
            if (value == null) return;

            string[] split = value.ToString().Split(new string[] { "<a href=" }, System.StringSplitOptions.None);
            foreach (string item in split)
            {
                if (item.Contains("</a>"))
                {
                    // Splitting on '>' gives the href value, the link text ending in "</a", and
                    // the text after the closing tag. Example: 'site'>Home</a> tail yields 'site',
                    // Home</a and " tail".
                    string[] linkParts = item.Split('>');
                    var link = new Run(linkParts[1].Substring(0, linkParts[1].IndexOf("</a")));

                    //  Retrive NavigateUri Property.
                    string source = linkParts[0].TrimEnd('}').Trim().Split(new char[] { ' ', '\t', '\r', '\n' })[0].Replace("\"", string.Empty).Replace("'", string.Empty);

                    //  for web protocol compformity.
                    if (source.Contains("http://") || source.Contains("https://"))
                    {
                        textBlock.Inlines.Add(new HyperlinkEx(link) { NavigateUri = new System.Uri(source) });
                    }
                    else
                    {
                        textBlock.Inlines.Add(new HyperlinkEx(link) { NavigateUri = new System.Uri(string.Format("http://{0}", source)) });
                    }

                    textBlock.Inlines.Add(new Run(linkParts[2]));
                }
                else
                    textBlock.Inlines.Add(new Run(item));
            }
        }
    }
}
