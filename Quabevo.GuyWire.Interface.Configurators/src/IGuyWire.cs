using Autofac;

namespace Quabevo.GuyWire.Interface.Configurators
{
  /// <summary>
  /// Separates configuration concerns between UI and Logic.
  /// Ensure that all configuration forms a coherent unit.
  /// Defines standard lifecycle events to allow acting at the right time.
  /// Which in turn constrains us to write more specific and contrained 
  /// small portion of code, thus enhancing testability, reusability, documentation,
  /// understandability, and modification and new feature achievement in given projects.
  /// </summary>
  public interface IGuyWire
  {
    /// <summary>
    /// Called by the root configurator to wire
    /// a guy wire (inner) configurator.
    /// </summary>
    void Wire();

    /// <summary>
    /// Configures the application using Autofac library.
    /// </summary>
    void Configure(IContainer rootContainer);

    /// <summary>
    /// Called by the receiver of the guy wire to let it
    /// prepare all it needs, outside of the constructor method.
    /// </summary>
    void Initialize();

    /// <summary>
    /// Called by whatever mechanism let it unlink initial wiring, before a new setup.
    /// </summary>
    void Reset();

    /// <summary>
    /// Counterpart of Wire. In GeneralGuyWire it does nothing, and Reset there only clears the flag
    /// so that the next Wire call runs OnWire again.
    /// </summary>
    void DeWire();
  }

}
