/*
 * Extends the toolkit AutoCompleteBox so suggestions can come from an ICollectionView. Setting
 * CollectionViewSource calls ApplyCollectionView, either at once or on Loaded. ApplyCollectionView
 * binds a refresh flag to the data context and calls ResetItemsSource. ResetItemsSource reads each
 * item's values along the semicolon-separated paths in CollectionFilterPath into a set of distinct
 * strings that becomes ItemsSource. Setting the refresh flag to true repeats that rebuild, and the
 * template's Text element receives the control's first keyboard focus.
 */
namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;

    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Core.WPF.Common.Extensions;
    using System.ComponentModel;
    using System.Reflection;

    /// <summary>
    /// Declares the part OnApplyTemplate looks up; if the Text element is missing or is not a
    /// TextBoxEx, _textBoxEx stays null and focus is not forwarded.
    /// </summary>
    [TemplatePart(Name = ElementTextBoxEx, Type = typeof(TextBoxEx))]
    public class AutoCompleteBoxEx : AutoCompleteBox
    {
        public const string ElementTextBoxEx = "Text";
        private TextBoxEx _textBoxEx;
        /// <summary>
        /// MaxLength, TextWrapping, Watermark and WatermarkTemplate only store values; no code in
        /// this class reads them, so they act only through whatever the template binds to them.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register(
            "MaxLength",
            typeof (int),
            typeof (AutoCompleteBoxEx),
            new UIPropertyMetadata(0));
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register(
            "TextWrapping",
            typeof (TextWrapping),
            typeof (AutoCompleteBoxEx),
            new UIPropertyMetadata(TextWrapping.NoWrap));
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            "Watermark",
            typeof(object),
            typeof(AutoCompleteBoxEx),
            new UIPropertyMetadata(null));
        public static readonly DependencyProperty WatermarkTemplateProperty = DependencyProperty.Register(
            "WatermarkTemplate",
            typeof(DataTemplate),
            typeof(AutoCompleteBoxEx),
            new UIPropertyMetadata(null));

        ~AutoCompleteBoxEx()
        {
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public DataTemplate WatermarkTemplate
        {
            get { return (DataTemplate)GetValue(WatermarkTemplateProperty); }
            set { SetValue(WatermarkTemplateProperty, value); }
        }



        /// <summary>
        /// The coerce callback is used as a hook: whenever the flag is coerced to true, suggestions
        /// are rebuilt from the current CollectionViewSource.
        /// </summary>
        public static readonly DependencyProperty IsRefreshAutoCompleteItemsProperty = DependencyProperty.Register(
            "IsRefreshAutoCompleteItems",
            typeof(bool),
            typeof(AutoCompleteBoxEx),
            new UIPropertyMetadata(false, null, (d, basevalue) =>
                                                    {
                                                        d.SaftyInvoke<AutoCompleteBoxEx>(autoCompleteBoxEx =>
                                                                                             {
                                                                                                 if ((bool) basevalue)
                                                                                                 {
                                                                                                     autoCompleteBoxEx.ResetItemsSource(autoCompleteBoxEx,
                                                                                                                                        autoCompleteBoxEx.CollectionViewSource);
                                                                                                 }
                                                                                             });
                                                        // The value is returned unchanged, so coercion never
                                                        // alters what the flag holds.
                                                        return basevalue;
                                                    }));
        public bool IsRefreshAutoCompleteItems
        {
            get { return (bool)GetValue(IsRefreshAutoCompleteItemsProperty); }
            set { SetValue(IsRefreshAutoCompleteItemsProperty, value); }
        }

        private string _collectionFilterPath;
        private string[] _collectionFilters;
        /// <summary>
        /// A plain CLR property, so it cannot be a binding target, and setting it does not rebuild
        /// anything; new paths apply at the next ResetItemsSource. For example, "Name;Address.City"
        /// yields the two paths "Name" and "Address.City".
        /// </summary>
        public string CollectionFilterPath
        {
            get { return _collectionFilterPath; }
            set
            {
                _collectionFilterPath = value;
                // A null or empty value does not reassign _collectionFilters, which stays as it
                // was (null until a non-empty path is set).
                if(_collectionFilterPath.IsNotNullOrEmpty())
                    _collectionFilters = _collectionFilterPath.Split(';');
            }
        }
        public static readonly DependencyProperty CollectionViewSourceProperty = DependencyProperty.Register(
            "CollectionViewSource",
            typeof (ICollectionView),
            typeof (AutoCompleteBoxEx),
            new UIPropertyMetadata((ICollectionView)null, new PropertyChangedCallback(CollectionViewSourcePropertyChanged)));

        private static void CollectionViewSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var autoCompleteBoxEx = d as AutoCompleteBoxEx;
            if (autoCompleteBoxEx == null)
                return;

            // The raw view is ItemsSource only until ApplyCollectionView replaces it with the set
            // of strings.
            autoCompleteBoxEx.ItemsSource = e.NewValue as ICollectionView;

            if (autoCompleteBoxEx.IsLoaded)
            {
                autoCompleteBoxEx.ApplyCollectionView(e.NewValue as ICollectionView);
            }
            else
            {
                // Before load the work waits for Loaded. The handler is never removed, so each
                // reload rebuilds the suggestions from the current view; removing it first keeps
                // it subscribed once however many changes come before load.
                autoCompleteBoxEx.Loaded -= autoCompleteBoxEx.OnLoadedApplyCollectionView;
                autoCompleteBoxEx.Loaded += autoCompleteBoxEx.OnLoadedApplyCollectionView;
            }
        }

        private void OnLoadedApplyCollectionView(object sender, RoutedEventArgs e)
        {
            ApplyCollectionView(CollectionViewSource);
        }

        private void ApplyCollectionView(ICollectionView collectionView)
        {
            if (collectionView == null)
                return;

            // The binding has no Source, so it resolves against DataContext; the view model's own
            // IsRefreshAutoCompleteItems then drives the coerce callback above. It is set before
            // the first rebuild.
            var b = new Binding { Path = new PropertyPath("IsRefreshAutoCompleteItems"), Mode = BindingMode.TwoWay };
            BindingOperations.SetBinding(this, IsRefreshAutoCompleteItemsProperty, b);
            ResetItemsSource(this, collectionView);
        }

        public ICollectionView CollectionViewSource
        {
            get { return (ICollectionView)GetValue(CollectionViewSourceProperty); }
            set { SetValue(CollectionViewSourceProperty, value); }
        }

        private void ResetItemsSource(AutoCompleteBoxEx autoCompleteBoxEx, ICollectionView collectionView)
        {
            if (collectionView == null)
            {
                autoCompleteBoxEx.ItemsSource = null;
                return;
            }
            // The set drops repeated strings, so the same value found in several items or by
            // several paths appears once.
            var dictionary = new HashSet<string>();
            // With no filter paths the set stays empty, so ItemsSource becomes an empty set rather
            // than the view.
            if (_collectionFilters != null)
            {
                var items = collectionView.Cast<object>();
                // Paths are the outer loop, so the view is enumerated once per path and the values
                // from all paths merge into one set.
                foreach (var collectionFilter in _collectionFilters)
                {
                    foreach (var item in items)
                    {
                        object value = null;
                        var o = item;
                        var properrties = collectionFilter.Split('.');
                        // The bracket form, e.g. "[Lines].Sku", reads the enumerable property
                        // Lines of the item and adds Sku from each element; only the segment right
                        // after the first dot is read.
                        if (properrties[0].StartsWith("[") && properrties[0].EndsWith("]"))
                        {
                            var collectionType = o.GetType();
                            var r0 = properrties[0].TrimStart('[');
                            var ss = collectionType.InvokeMember(r0.TrimEnd(']'), BindingFlags.GetProperty, null, o, null);
                            foreach (var s in (IEnumerable)ss)
                            {
                                value = s.GetType().InvokeMember(properrties[1], BindingFlags.GetProperty, null, s, null);
                                if (value.IsNotNullOrEmpty())
                                    dictionary.Add(value.ToString());
                            }
                            // Skips the dotted walk below, which would otherwise treat the
                            // bracketed name as a property.
                            continue;
                        }
                        // Walks the path one property at a time: for "Address.City" it reads
                        // item.Address, then City on that result. A null midway stops the walk
                        // with value null, and a name the type lacks makes InvokeMember throw.
                        foreach (var propertyName in properrties)
                        {
                            value = o.GetType().InvokeMember(propertyName, BindingFlags.GetProperty, null, o, null);
                            if (value == null)
                                break;
                            o = value;
                        }
                        if (value.IsNotNullOrEmpty())
                            dictionary.Add(value.ToString());
                    }
                }
            }
            // Replaces whatever ItemsSource held before, including the raw view assigned when
            // CollectionViewSource changed.
            autoCompleteBoxEx.ItemsSource = dictionary;
        }





        static AutoCompleteBoxEx()
        {
            // Makes the theme style keyed on AutoCompleteBoxEx apply instead of the base control's
            // style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
            typeof(AutoCompleteBoxEx),
            new FrameworkPropertyMetadata(typeof(AutoCompleteBoxEx)));
        }




        protected override void OnDropDownOpened(RoutedPropertyChangedEventArgs<bool> e)
        {
            base.OnDropDownOpened(e);
            // Subscribed when the drop-down opens and removed when it closes, so each open adds
            // one subscription that the matching close takes away.
            SelectionAdapter.Commit += PressEnter;
        }

        protected override void OnDropDownClosed(RoutedPropertyChangedEventArgs<bool> e)
        {
            base.OnDropDownClosed(e);
            SelectionAdapter.Commit -= PressEnter;
        }

        private void PressEnter(object sender, RoutedEventArgs routedEventArgs)
        {
        }

        private bool _isKeyDowning;
        protected override void OnKeyDown(KeyEventArgs e)
        {
            _isKeyDowning = true;
            base.OnKeyDown(e);
            // Runs after the base handler, so even if it marked Return as handled the key keeps
            // routing to ancestor elements.
            if (e != null && e.Key == Key.Return)
            {
                e.Handled = false;
            }
            _isKeyDowning = false;
        }
        private bool _isInitFocus;
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);

            if (_isInitFocus)
                return;

            if (_textBoxEx != null)
            {
                // The flag is set before Focus because focusing the inner text box raises this
                // event again as it bubbles up. Setting it first stops that second call from
                // forwarding focus again. The flag is never reset, so only the first focus is
                // forwarded.
                _isInitFocus = true;
                _textBoxEx.Focus();
            }
        }

        public override void OnApplyTemplate()
        {
            // Cleared first so the field never points at a text box from a previous template while
            // the new one is applied.
            _textBoxEx = null;
            base.OnApplyTemplate();
            _textBoxEx = GetTemplateChild(ElementTextBoxEx) as TextBoxEx;
        }
    }
}
