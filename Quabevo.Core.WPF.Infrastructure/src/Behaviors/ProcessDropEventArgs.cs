using System;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    /// <summary>
    /// Event args for the ProcessDrop event
    /// </summary>
    /// <typeparam name="ItemType">type of the item that has been dropped</typeparam>
    public class ProcessDropEventArgs<ItemType> : EventArgs where ItemType : class
    {
        /// <summary>
        /// All fields are set once in the constructor and only read afterwards, except effects,
        /// which the drop handler writes back.
        /// </summary>
        private ObservableCollection<ItemType> itemsSource;
        private ItemType dataItem;
        private int oldIndex;
        private int newIndex;
        private DragDropEffects allowedEffects;
        /// <summary>
        /// The constructor does not set this, so it stays DragDropEffects.None until a handler
        /// assigns Effects.
        /// </summary>
        private DragDropEffects effects;

        /// <summary>
        /// Creates a new instance of the ProcessDropEventArgs class
        /// </summary>
        /// <param name="itemsSource">ItemsSource collection</param>
        /// <param name="dataItem">Item that has been dragged</param>
        /// <param name="oldIndex">old index of the item</param>
        /// <param name="newIndex">new index of the item</param>
        /// <param name="allowedEffects">effects allowed by the user</param>
        internal ProcessDropEventArgs(ObservableCollection<ItemType> itemsSource, ItemType dataItem, int oldIndex, int newIndex, DragDropEffects allowedEffects)
        {
            //initialize the properties
            this.itemsSource = itemsSource;
            this.dataItem = dataItem;
            // Both indexes are positions in itemsSource. Moving the third item to the top gives
            // OldIndex 2 and NewIndex 0.
            this.oldIndex = oldIndex;
            this.newIndex = newIndex;
            this.allowedEffects = allowedEffects;
        }

        /// <summary>
        /// ItemsSource collection
        /// </summary>
        public ObservableCollection<ItemType> ItemsSource { get { return itemsSource; } }

        /// <summary>
        /// Item that has been dropped
        /// </summary>
        public ItemType DataItem { get { return dataItem; } }

        /// <summary>
        /// Index of the item before it was dragged from the ItemsSource collection
        /// </summary>
        public int OldIndex { get { return oldIndex; } }

        /// <summary>
        /// Index of the item at the current position
        /// </summary>
        public int NewIndex { get { return newIndex; } }

        /// <summary>
        /// Contains the effect allowed by the user by using various drag modifier keys (i.e. None, Move, Copy, Link)
        /// </summary>
        public DragDropEffects AllowedEffects { get { return allowedEffects; } }

        /// <summary>
        /// To set the desired effect for the current drag-drop operation
        /// </summary>
        public DragDropEffects Effects { get { return effects; } set { effects = value; } }
    }
}
