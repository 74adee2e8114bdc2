using System;

namespace Quabevo.Module.CustomOutPut.Common
{
    /// <summary>
    /// The base class of the element of CurrentEditorNode.
    /// </summary>
    public abstract class ContextItem
    {
        /// <summary>
        /// Get the datatype of this item.
        /// </summary>
        public abstract Type ItemType { get; }
        #region private methods

        /// <summary>
        /// Entry point the editing context uses to tell this item it has replaced another one. It
        /// forwards to the overridable OnItemChanged so subclasses can react without the hook being
        /// public.
        /// </summary>
        internal void InvokeOnItemChanged(EditingContext context, ContextItem previousItem)
        {
            this.OnItemChanged(context, previousItem);
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Invokes when the item is changed in the CurrentEditorNode.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="previousItem"></param>
        protected virtual void OnItemChanged(EditingContext  context, ContextItem previousItem)
        {

        }

        #endregion
    }
}
