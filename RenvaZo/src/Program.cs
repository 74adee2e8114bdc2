/*
 * Passes the first command-line argument to SOACaller20.SendInstallSuceessfully, ignores any
 * exception, then kills its own process.
 */
using System;

namespace RenvaZo
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                if (args.Length < 1)
                {
                    // Returning early still runs the finally block, so the process is killed even
                    // without an argument.
                    return;
                }

                var instFlag = args[0];
                Quabevo.Core.Common.SOACaller.SOACaller20.SendInstallSuceessfully(instFlag);
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // Runs after a send, an early return or a swallowed exception alike.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
    }
}
