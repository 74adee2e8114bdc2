using System;

namespace Quabevo.GuyWire.Interface.Configurators
{
  /// <summary>
  /// Issues this event at the end of all configuration, once and only once.
  /// </summary>
  public interface IConfiguratorCompleted
  {
    /// <summary>
    /// Issues this event at the end of all configuration, once and only once.
    /// </summary>
    event EventHandler<EventArgs> Completed;

    /// <summary>
    /// Lets late subscribers see completion, since Completed fires only once.
    /// </summary>
    bool IsCompleted { get; }

  }
}
