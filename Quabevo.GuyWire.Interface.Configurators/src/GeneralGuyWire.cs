/*
 * Base guy wire: Wire runs the subclass's OnWire and then sets Initialized, so repeat calls return
 * early until Reset clears it; Configure hands the root container to each listed configurator in
 * insertion order.
 */
using System.Collections.Generic;
using Autofac;


namespace Quabevo.GuyWire.Interface.Configurators
{
  public abstract class GeneralGuyWire : IGuyWire
  {

    public bool Initialized { get; private set; }
    public bool IsCompleted { get; protected set; }

    /// <summary>
    /// Allow to create a sequence of configurators.
    /// </summary>
    protected readonly List<IConfigurator> Configurators = new List<IConfigurator>(16);

    public virtual void Initialize()
    {
    }

    public void Reset()
    {
      Initialized = false;
    }

    public virtual void Wire()
    {
      if (Initialized)
        return;
      OnWire();
      // Set only after OnWire returns, so if OnWire throws, Initialized stays false and a later
      // Wire call retries.
      Initialized = true;
    }

    public virtual void Configure(IContainer rootContainer)
    {
      Configurators.ForEach(c => c.Configure( rootContainer ));
    }

    public void DeWire()
    {
    }


    public abstract void OnWire();
  }
}
