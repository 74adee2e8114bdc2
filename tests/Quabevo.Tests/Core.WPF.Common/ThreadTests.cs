/*
 * Checks the keyed task wrapper and the thread wrapper. WpfTask.FactoryStartNew catches an action
 * that throws and frees its key afterwards, and drops a call made while another with the same key
 * is still running. WpfThread hands the argument given to Start on to its action. The task lambdas
 * in a test share one key, which is kept in the instance's DicDoingEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Quabevo.Core.WPF.Common.Threads;
using Xunit;

namespace Quabevo.Tests.Core.WPF.Common
{
    /// <summary>The lambdas touch only members of this class, so their target is the instance and its DicDoingEvent guards them.</summary>
    public class WpfTaskTests
    {
        public Dictionary<string, bool> DicDoingEvent { get; } = new Dictionary<string, bool>();
        private readonly ManualResetEventSlim gate = new ManualResetEventSlim();
        private int runs;

        [Fact]
        public async Task FailingTaskIsCaughtAndFreesItsKey()
        {
            await WpfTask.FactoryStartNew(() => { runs++; throw new InvalidOperationException(); });
            await WpfTask.FactoryStartNew(() => { runs++; throw new InvalidOperationException(); });
            Assert.Equal(2, runs);
            // Single shows that both calls used the same key; false means the key was freed again
            // although each action threw.
            Assert.False(DicDoingEvent.Values.Single());
        }

        [Fact]
        public async Task CallWhileTheSameKeyRunsIsDropped()
        {
            // The first task blocks on the gate, so its key is still busy when the second call
            // comes; that call is dropped and its 10 is never added, which leaves runs at 1.
            var first = WpfTask.FactoryStartNew(() => { gate.Wait(); runs++; });
            await WpfTask.FactoryStartNew(() => runs += 10);
            gate.Set();
            await first;
            Assert.Equal(1, runs);
        }
    }

    public class WpfThreadTests
    {
        [Fact]
        public void ParameterizedThreadGetsItsArgument()
        {
            object seen = null;
            var thread = new WpfThread(x => seen = x).BackgroundThread;
            thread.Start("arg");
            thread.Join();
            Assert.Equal("arg", seen);
        }
    }
}
