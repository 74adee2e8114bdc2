/*
 * Drives properties of the object it is attached to from a bound Sign value. Each time Sign is
 * set, the coerce callback turns Sign into a true/false flag. Value is used for a text comparison,
 * or SignElementNullMethod for a null or empty check. That flag and each comma-separated rule in
 * Param then go to ChangeProperty, which sets Visibility, IsEnabled, IsReadOnly,
 * IsDisplayTextMode, IsHitTestVisible, Width or Height through reflection. A string Sign with no
 * null method goes to ChangePropertystring instead. On a FrameworkElement the rules are first
 * applied at Loaded, otherwise at attach time.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;
using Microsoft.Windows.Controls;
using System.Windows.Controls;
using System.Reflection;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    /// <summary>
    /// Typed on DependencyObject so it can attach to non-visual objects too; every target property
    /// is reached by name through reflection, so a rule naming a property the object lacks changes
    /// nothing.
    /// </summary>
    public class AdjustControlWithSign : Behavior<DependencyObject>
    {
        /// <summary>
        /// OnSignPropertyChanged sits in the coerce slot of the metadata, since the change-callback
        /// argument is null, so it runs as a CoerceValueCallback whenever Sign is set; the default
        /// Sign is null.
        /// </summary>
        public static readonly DependencyProperty SignProperty =
    DependencyProperty.Register("Sign", typeof(object), typeof(AdjustControlWithSign), new UIPropertyMetadata(null, null, OnSignPropertyChanged));
        public static readonly DependencyProperty LogicSignProperty =
    DependencyProperty.Register("LogicSign", typeof(string), typeof(AdjustControlWithSign), new UIPropertyMetadata(null));
        /// <summary>
        /// Comma-separated rules, lowercased before use; the default "v|c" shows the element when
        /// the flag is true and collapses it when false, while rules with a colon such as
        /// "width:100|auto" choose sizes instead.
        /// </summary>
        public static readonly DependencyProperty ParamProperty =
    DependencyProperty.Register("Param", typeof(string), typeof(AdjustControlWithSign), new UIPropertyMetadata("v|c"));
        /// <summary>
        /// When set, the flag is whether Sign.ToString() equals this text, except for the literal
        /// text "{x:Null}", which makes the flag true only when Sign is null.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
    DependencyProperty.Register("Value", typeof(string), typeof(AdjustControlWithSign), new UIPropertyMetadata(null));
        /// <summary>
        /// Only consulted when Value does not decide the flag; with None, a null Sign or a Sign
        /// that is neither bool nor string changes nothing.
        /// </summary>
        public static readonly DependencyProperty SignElementNullMethodProperty =
    DependencyProperty.Register("SignElementNullMethod", typeof(SignElementNullMethod), typeof(AdjustControlWithSign), new UIPropertyMetadata(SignElementNullMethod.None));
        /// <summary>
        /// Values coerced before attachment did nothing because AssociatedObject was still null, so
        /// the current Sign is applied here or, for a FrameworkElement, once it has loaded and has
        /// its layout properties in effect.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            if (base.AssociatedObject is FrameworkElement)
            {
                (base.AssociatedObject as FrameworkElement).Loaded += new RoutedEventHandler(AssociatedObject_Loaded);
            }
            else OnSignPropertyChanged(this, Sign);
        }


        /// <summary>
        /// Unsubscribing with a new delegate instance works because delegate equality compares
        /// target and method, so the handler added in OnAttached is removed.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            if ((object)base.AssociatedObject is FrameworkElement)
                (base.AssociatedObject as FrameworkElement).Loaded -= new RoutedEventHandler(AssociatedObject_Loaded);
        }

        public object Sign
        {
            get { return (object)GetValue(SignProperty); }
            set { SetValue(SignProperty, value); }
        }


        public string LogicSign
        {
            get { return (string)GetValue(LogicSignProperty); }
            set { SetValue(LogicSignProperty, value); }
        }

        public string Param
        {
            get { return (string)GetValue(ParamProperty); }
            set { SetValue(ParamProperty, value); }
        }

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public SignElementNullMethod SignElementNullMethod
        {
            get { return (SignElementNullMethod)GetValue(SignElementNullMethodProperty); }
            set { SetValue(SignElementNullMethodProperty, value); }
        }

        #region Event Regoin
        /// <summary>
        /// Loaded can fire more than once, for example when the element is removed from the tree
        /// and added again, and each time the rules are reapplied with the current Sign.
        /// </summary>
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            OnSignPropertyChanged(this, Sign);
        }

        #endregion

        /// <summary>
        /// Decides the flag per rule in this order: Value "{x:Null}", then Value against Sign's
        /// text, then a bool Sign, then a string Sign with or without a null method, then any other
        /// Sign with a null method. Example: Param "v|c,n|e", Sign true and Value null give flag
        /// true for both rules, so the element becomes Visible and IsEnabled becomes false.
        /// </summary>
        private static Object OnSignPropertyChanged(DependencyObject d, Object basevalue)
        {
            var myD = d as AdjustControlWithSign;
            if (myD != null && myD.AssociatedObject != null)
            {

                // Lowercasing lets rules be written in any case and also makes "auto" in size
                // rules match regardless of how it was typed.
                string param = myD.Param.ToLower();
                string[] array_param = { };
                if (param != null)
                {
                    // Empty entries are dropped, so "v|c,,e|n" yields exactly two rules.
                    array_param = param.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    if (array_param != null)
                    {
                        foreach (var item in array_param)
                        {
                            if (myD.Value != null && myD.Value.Equals("{x:Null}"))
                            {
                                if (basevalue != null)
                                {
                                    ChangeProperty(myD.AssociatedObject, item, false);
                                }
                                else
                                {
                                    ChangeProperty(myD.AssociatedObject, item, true);
                                }
                                continue;
                            }
                            // Example: Value "2" with an int Sign of 2 compares "2" with "2" and
                            // gives true; a Sign of 3 gives false. A null Sign skips this and
                            // falls through to the checks below.
                            if (myD.Value != null && basevalue != null)
                            {
                                //Object Type
                                ChangeProperty(myD.AssociatedObject, item, basevalue.ToString().Equals(myD.Value));
                                continue;
                            }
                            // A bool Sign is used as is; parsing its text "True" or "False" gives
                            // back the same value.
                            if (basevalue is bool)
                                ChangeProperty(myD.AssociatedObject, item, Boolean.Parse(basevalue.ToString()));
                            else if (basevalue is string && myD.SignElementNullMethod != SignElementNullMethod.None)
                            {
                                // SetFalseWhenSignIsNull gives true for any non-empty text and
                                // false for empty text; SetTrueWhenSignIsNull inverts that.
                                bool sign = false;
                                if (myD.SignElementNullMethod == SignElementNullMethod.SetFalseWhenSignIsNull)
                                {
                                    sign = String.IsNullOrEmpty((string)basevalue) == false;
                                }
                                else if (myD.SignElementNullMethod == SignElementNullMethod.SetTrueWhenSignIsNull)
                                {
                                    sign = String.IsNullOrEmpty((string)basevalue);
                                }
                                ChangeProperty(myD.AssociatedObject, item, sign);
                            }
                            else if (basevalue is string && myD.SignElementNullMethod == SignElementNullMethod.None)
                            {
                                // A string Sign with None is passed on as text; only the "v|k" and
                                // "k|v" rules react to it, every other rule changes nothing.
                                if (basevalue != null)
                                    ChangePropertystring(myD.AssociatedObject, item, basevalue as string);
                            } 
                            else if (myD.SignElementNullMethod != SignElementNullMethod.None)
                            {
                                // Reached for a null Sign or one that is neither bool nor string,
                                // so only null-ness counts. Example: SetTrueWhenSignIsNull with
                                // Sign null gives true, so a "v|c" rule shows the element.
                                bool sign = false;
                                if (myD.SignElementNullMethod == SignElementNullMethod.SetFalseWhenSignIsNull)
                                {
                                    sign = basevalue == null ? false : true;
                                }
                                else if (myD.SignElementNullMethod == SignElementNullMethod.SetTrueWhenSignIsNull)
                                {
                                    sign = basevalue == null ? true : false;
                                }
                                ChangeProperty(myD.AssociatedObject, item, sign);
                            }
                        }
                    }
                }
            }
            // Returned unchanged, so coercion never alters the stored Sign; it is only used here
            // to react to each new value.
            return basevalue;
        }
        /// <summary>
        /// Sets Visibility from text: "v|k" hides for "AllHide" or "HideReport" and shows for
        /// anything else, while "k|v" hides for "AllHide" or "ShowReport". Hidden keeps the
        /// element's layout space, unlike Collapsed, and objects without a Visibility property are
        /// left alone.
        /// </summary>
        private static void ChangePropertystring(DependencyObject d, string param, string s)
        {
            Type myType = d.GetType();

            switch (param)
            {
                case "v|k":
                    {
                        PropertyInfo vk = myType.GetProperty("Visibility");
                        if (vk != null)
                        {
                            if (s == "AllHide" || s == "HideReport")
                                vk.SetValue(d, Visibility.Hidden, null);
                            else
                                vk.SetValue(d, Visibility.Visible, null);
                        }
                    }
                    break;
                case "k|v":
                    {
                        PropertyInfo kv = myType.GetProperty("Visibility");
                        if (kv != null)
                        {
                            if (s == "AllHide" || s == "ShowReport")
                                kv.SetValue(d, Visibility.Hidden, null);
                            else
                                kv.SetValue(d, Visibility.Visible, null);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Rules with a colon are size rules split on ':' and '|', so "height:30|auto" becomes
        /// height, 30 and auto: a true flag sets Height to 30 and a false flag sets NaN, which WPF
        /// treats as Auto. Numbers go through Double.Parse in the current culture, and a rule
        /// without a third part throws when the flag is false. Rules without a colon must match one
        /// of the fixed pairs exactly, where the first group is the state for true and the second
        /// the state for false.
        /// </summary>
        private static void ChangeProperty(DependencyObject d, string param, bool sign)
        {
            Type myType = d.GetType();
            //Note ::: bedune : :mishe
            if (param.Contains(":"))
            {
                var values = param.Split(new string[] { ":", "|" }, StringSplitOptions.None);
                switch (values[0].ToLower())
                {
                    case "width":
                        {
                            PropertyInfo wi = myType.GetProperty("Width");
                            if (wi != null)
                            {
                                if (sign)
                                {
                                    if (values[1].Equals("auto"))
                                        wi.SetValue(d, Double.NaN, null);
                                    else
                                        wi.SetValue(d, Double.Parse(values[1]), null);
                                }
                                else
                                {
                                    if (values[2].Equals("auto"))
                                        wi.SetValue(d, Double.NaN, null);
                                    else
                                        wi.SetValue(d, Double.Parse(values[2]), null);
                                }
                            }
                        }
                        break;
                    case "height":
                        {
                            PropertyInfo hi = myType.GetProperty("Height");
                            if (hi != null)
                            {
                                if (sign)
                                {
                                    if (values[1].Equals("auto"))
                                        hi.SetValue(d, Double.NaN, null);
                                    else
                                        hi.SetValue(d, Double.Parse(values[1]), null);
                                }
                                else
                                {
                                    if (values[2].Equals("auto"))
                                        hi.SetValue(d, Double.NaN, null);
                                    else
                                        hi.SetValue(d, Double.Parse(values[2]), null);
                                }
                            }
                        }
                        break;
                }
            }
            else
            {
                //Note ::: bedune : :mishe
                switch (param)
                {
                    // Collapsed removes the element from layout; "v|h" below uses Hidden, which
                    // keeps its space.
                    case "v|c":
                        {
                            PropertyInfo vc = myType.GetProperty("Visibility");
                            if (vc != null)
                            {

                                if (sign)
                                    vc.SetValue(d, Visibility.Visible, null);
                                else
                                    vc.SetValue(d, Visibility.Collapsed, null);
                            }
                        }
                        break;
                    case "v|h":
                        {
                            PropertyInfo vh = myType.GetProperty("Visibility");
                            if (vh != null)
                            {

                                if (sign)
                                    vh.SetValue(d, Visibility.Visible, null);
                                else
                                    vh.SetValue(d, Visibility.Hidden, null);
                            }
                        }
                        break;
                    case "c|v":
                        {
                            PropertyInfo cv = myType.GetProperty("Visibility");
                            if (cv != null)
                            {

                                if (sign)
                                    cv.SetValue(d, Visibility.Collapsed, null);
                                else
                                    cv.SetValue(d, Visibility.Visible, null);
                            }
                        }
                        break;
                    case "h|v":
                        {
                            PropertyInfo hv = myType.GetProperty("Visibility");
                            if (hv != null)
                            {

                                if (sign)
                                    hv.SetValue(d, Visibility.Hidden, null);
                                else
                                    hv.SetValue(d, Visibility.Visible, null);
                            }
                        }
                        break;
                    case "e|n":
                        {
                            PropertyInfo en = myType.GetProperty("IsEnabled");
                            if (en != null)
                            {

                                if (sign)
                                    en.SetValue(d, true, null);
                                else
                                    en.SetValue(d, false, null);
                            }
                        }
                        break;
                    case "n|e":
                        {
                            PropertyInfo ne = myType.GetProperty("IsEnabled");
                            if (ne != null)
                            {

                                if (sign)
                                    ne.SetValue(d, false, null);
                                else
                                    ne.SetValue(d, true, null);
                            }
                        }
                        break;
                    case "ro|n":
                        {
                            // GetProperty returns null on types that do not declare the property,
                            // such as IsReadOnly on a plain panel, so the rule is skipped there.
                            PropertyInfo roe = myType.GetProperty("IsReadOnly");
                            if (roe != null)
                            {

                                if (sign)
                                    roe.SetValue(d, true, null);
                                else
                                    roe.SetValue(d, false, null);
                            }
                        }
                        break;
                    case "n|ro":
                        {
                            PropertyInfo nroe = myType.GetProperty("IsReadOnly");
                            if (nroe != null)
                            {

                                if (sign)
                                    nroe.SetValue(d, false, null);
                                else
                                    nroe.SetValue(d, true, null);
                            }
                        }
                        break;
                    case "dtm|n":
                        {
                            // IsDisplayTextMode is not a standard WPF property; this rule only
                            // acts on types that declare a public property of that name.
                            PropertyInfo dtmn = myType.GetProperty("IsDisplayTextMode");
                            if (dtmn != null)
                            {

                                if (sign)
                                    dtmn.SetValue(d, true, null);
                                else
                                    dtmn.SetValue(d, false, null);
                            }
                        }
                        break;
                    case "n|dtm":
                        {
                            PropertyInfo ndtm = myType.GetProperty("IsDisplayTextMode");
                            if (ndtm != null)
                            {

                                if (sign)
                                    ndtm.SetValue(d, false, null);
                                else
                                    ndtm.SetValue(d, true, null);
                            }
                        }
                        break;
                    case "htv|n":
                        {
                            PropertyInfo htvn = myType.GetProperty("IsHitTestVisible");
                            if (htvn != null)
                            {

                                if (sign)
                                    htvn.SetValue(d, true, null);
                                else
                                    htvn.SetValue(d, false, null);
                            }
                        }
                        break;
                    case "n|htv":
                        {
                            PropertyInfo nhtv = myType.GetProperty("IsHitTestVisible");
                            if (nhtv != null)
                            {

                                if (sign)
                                    nhtv.SetValue(d, false, null);
                                else
                                    nhtv.SetValue(d, true, null);
                            }
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Chooses how a Sign that Value does not decide turns into the flag by being null, or for
    /// strings null or empty; None turns that conversion off.
    /// </summary>
    public enum SignElementNullMethod
    {
        None,
        SetTrueWhenSignIsNull,
        SetFalseWhenSignIsNull
    }
}
