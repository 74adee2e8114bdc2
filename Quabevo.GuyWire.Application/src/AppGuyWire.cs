/*
 * Wires an NHibernate configurator into the application and turns that configurator's
 * after-configuration callback into a Completed event, raised only when Initialized is true and
 * IsCompleted is still false.
 */
using System;
using Quabevo.GuyWire.Application.Configurators;
using Quabevo.GuyWire.Interface.Configurators;

namespace Quabevo.GuyWire.Application
{
    public class AppGuyWire : GeneralGuyWire, IConfiguratorCompleted  
    {
        public event EventHandler<EventArgs> Completed;

        public override void OnWire()
        {
            var nhc = new NhConfigurator();
            Configurators.Add(nhc);
            
            nhc.AfterConfiguration += (() =>
                                                                 {
                                                                     if (!Initialized || IsCompleted)
                                                                         return;
                                                                     // Set before raising, so a repeated callback, or one
                                                                     // re-entered from a Completed handler, returns early
                                                                     // instead of raising the event again.
                                                                     IsCompleted = true;
                                                                     if (Completed != null)
                                                                         Completed(this, new EventArgs());
                                                                 }
                );
        }
        /// <summary>
        /// The explicit implementation exposes the inherited IsCompleted through
        /// IConfiguratorCompleted.
        /// </summary>
        bool IConfiguratorCompleted.IsCompleted
        {
            get { return IsCompleted; }
        }
    }
}
