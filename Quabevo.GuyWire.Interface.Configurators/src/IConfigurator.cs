/*
 * Contract for one configuration step on the root Autofac container, with a settable
 * AfterConfiguration callback.
 */
using System;
using Autofac;

namespace Quabevo.GuyWire.Interface.Configurators
{
  public interface IConfigurator
  {

    Action AfterConfiguration { get; set; }

    void Configure(IContainer rootContainer);
  }
}
