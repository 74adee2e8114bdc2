/*
 * Holds one object in its Binding dependency property so a value can be bound into a resource and
 * read from it elsewhere. Clones are created from the runtime type through Activator, so
 * subclasses need a public parameterless constructor.
 */
using System.Windows;

namespace Quabevo.Core.WPF.Infrastructure.SourceBinding
{
    /// <summary>
    /// Binding代理
    /// </summary>
    public class DataResource:Freezable
    {

        /// <summary>
        /// Registered as "Binding" to match the CLR wrapper below, which bindings use by name; the
        /// default is null.
        /// </summary>
        public static readonly DependencyProperty BindingTargetProperty =
           DependencyProperty.Register("Binding", typeof(object), typeof(DataResource), new UIPropertyMetadata(null));

        public DataResource()
            : base()
        {
        }

        public object Binding
        {
            get { return GetValue(BindingTargetProperty); }
            set { SetValue(BindingTargetProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)System.Activator.CreateInstance(GetType());
        }

        protected sealed override void CloneCore(Freezable sourceFreezable)
        {
            base.CloneCore(sourceFreezable);
        }
    }
}
