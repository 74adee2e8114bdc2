/*
 * Checks that RegisterAssemblies proxies services marked with AOPInterface or AOPClass and runs
 * their method attributes' hooks around each call, and that with aop false nothing is proxied.
 * TraceAttribute is the hook and writes into one static list. Build clears that list after
 * registering, so each test reads only its own calls, and the tests must not run in parallel.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Castle.DynamicProxy;
using Quabevo.Core.AOP;
using Xunit;

namespace Quabevo.Tests.Core.AOP
{
    /// <summary>Hook that records "before:Name" / "after:Name" for each intercepted call.</summary>
    public class TraceAttribute : AOPMethodAttribute, IAOPInvoke
    {
        public static readonly List<string> Calls = new List<string>();
        /// <summary>
        /// The attribute serves as its own hook, so the two recording methods below are the ones
        /// invoked.
        /// </summary>
        public override IAOPInvoke GetAOPInvoke() => this;
        public void OnActionExecuting(IInvocation invocation) => Calls.Add("before:" + invocation.Method.Name);
        public void OnActionExecuted(IInvocation invocation) => Calls.Add("after:" + invocation.Method.Name);
    }

    public interface IPinger
    {
        [Trace] string Ping(string s);
        [Trace] void Fail();
    }

    [AOPInterface]
    public class Pinger : IPinger
    {
        public string Ping(string s) => "pong " + s;
        public void Fail() => throw new InvalidOperationException();
    }

    public interface ICounter { int Next(); }

    [AOPClass]
    public class Counter : ICounter
    {
        private int n;
        /// <summary>
        /// Virtual so a class proxy can override and intercept it, because DynamicProxy cannot
        /// intercept non-virtual members.
        /// </summary>
        [Trace] public virtual int Next() => ++n;
    }

    public class RegistrationTests
    {
        private static IContainer Build(bool aop)
        {
            var builder = new ContainerBuilder();
            builder.RegisterAssemblies(aop, typeof(RegistrationTests).Assembly);
            TraceAttribute.Calls.Clear();
            return builder.Build();
        }

        [Fact]
        public void InterfaceServiceIsProxiedAndItsHooksRun()
        {
            var pinger = Build(true).Resolve<IPinger>();
            Assert.True(ProxyUtil.IsProxy(pinger));
            Assert.Equal("pong a", pinger.Ping("a"));
            Assert.Equal(new[] { "before:Ping", "after:Ping" }, TraceAttribute.Calls);
        }

        [Fact]
        public void ThrowingTargetSkipsTheAfterHooks()
        {
            var pinger = Build(true).Resolve<IPinger>();
            Assert.Throws<InvalidOperationException>(() => pinger.Fail());
            // The target's exception reaches the caller unchanged, and no after entry is written.
            Assert.Equal(new[] { "before:Fail" }, TraceAttribute.Calls);
        }

        [Fact]
        public void ClassServiceIsProxiedByInterfaceAndByClass()
        {
            var container = Build(true);
            Assert.Equal(1, container.Resolve<ICounter>().Next());
            // Both resolutions start counting from 1, so each got its own instance, and each ran
            // both hooks.
            Assert.Equal(1, container.Resolve<Counter>().Next());
            Assert.Equal(new[] { "before:Next", "after:Next", "before:Next", "after:Next" }, TraceAttribute.Calls);
        }

        [Fact]
        public void WithoutAopNothingIsProxied()
        {
            var container = Build(false);
            Assert.False(ProxyUtil.IsProxy(container.Resolve<IPinger>()));
            Assert.False(ProxyUtil.IsProxy(container.Resolve<ICounter>()));
        }
    }
}
