/*
 * Lays a single BusyChrome visual over an adorned element to show a message, and exposes a Cancel
 * event that callers raise through FireCancel. The chrome is created once, registered as the only
 * visual child and stretched over the whole adorned area during arrange.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    public class BusyAdorner : Adorner
    {
        #region Fields (2) 

        private BusyChrome chrome;
        private EventHandler cancel;
        #endregion Fields 
        #region PublicCtor (1) 

        public BusyAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            // Lets the adorner take part in hit testing over the adorned element.
            this.IsHitTestVisible = true;

            chrome = new BusyChrome();
            // The chrome's bindings resolve against the adorned element itself.
            chrome.DataContext = adornedElement;

            // Without this registration the chrome would not render, even though GetVisualChild
            // returns it.
            AddVisualChild(chrome);
        }

        #endregion //PublicCtor 
        /// <summary>
        /// Fires the cancel
        /// </summary>
        public void FireCancel()
        {
            // Does nothing when no handler is subscribed; otherwise the sender is this adorner.
            if (cancel != null)
                cancel(this, EventArgs.Empty);
        }

        public void SetMessage(string msg)
        {
            chrome.Message = msg;
        }

        protected override Visual GetVisualChild(int index)
        {
            // The index is ignored because VisualChildrenCount is always 1.
            return chrome;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Gives the chrome the whole adorned size, e.g. a 200x100 element gets a 200x100
            // chrome at the origin.
            chrome.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }

        public event EventHandler Cancel
        {
            add
            {
                // Retries until no other thread replaced the field between reading it and swapping
                // in the combined delegate.
                EventHandler _cancel = this.cancel;
                EventHandler _cancel2;
                do
                {
                    _cancel2 = _cancel;
                    EventHandler _cancel3 = (EventHandler)System.Delegate.Combine(_cancel2, value);
                    _cancel = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.cancel, _cancel3, _cancel2);
                }
                while (_cancel != _cancel2);
            }
            remove
            {
                EventHandler _cancel = this.cancel;
                EventHandler _cancel2;
                do
                {
                    _cancel2 = _cancel;
                    // Same compare-and-swap loop as add, but removing the handler.
                    EventHandler _cancel3 = (EventHandler)System.Delegate.Remove(_cancel2, value);
                    _cancel = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.cancel, _cancel3, _cancel2);
                }
                while (_cancel != _cancel2);
            }
        }
    }
}
