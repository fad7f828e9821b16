/*
 * Exercises a logging library: the per-thread diagnostic context, the ordered target collection,
 * the condition expression tree and its helper methods, and the path from a logger to a registered
 * target. MemoryTarget records what it is given so the last test can inspect what the logger
 * emitted. The shared Event gives the condition tests a fixed level, logger name and formatted
 * message.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using NLog;
using NLog.Conditions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A target that appends each event to a list in arrival order, with no locking and no
    /// filtering.
    /// </summary>
    public class MemoryTarget : Target
    {
        public readonly List<LogEventInfo> Events = new List<LogEventInfo>();

        public override void Write(LogEventInfo logEvent)
        {
            Events.Add(logEvent);
        }
    }

    public class NLogTests
    {
        /// <summary>
        /// The message "x={0}" with the argument 5 formats to "x=5", which the message and layout
        /// conditions below expect.
        /// </summary>
        private static readonly LogEventInfo Event =
            new LogEventInfo(LogLevel.Info, "A.B", "x={0}", new object[] { 5 }, null);

        [Fact]
        public void MdcIsPerThread()
        {
            MDC.Set("k", "v");
            Assert.Equal("v", MDC.Get("k"));
            string other = null;
            // On the new thread "k" is unset: Get returns an empty string and Contains returns
            // false, so the concatenation yields "False".
            var thread = new Thread(() => other = MDC.Get("k") + MDC.Contains("k"));
            thread.Start();
            thread.Join();
            Assert.Equal("False", other);
            MDC.Remove("k");
            // After removal, Get gives the empty string rather than null.
            Assert.Equal(string.Empty, MDC.Get("k"));
            Assert.False(MDC.Contains("k"));
        }

        [Fact]
        public void TargetCollectionKeepsOrder()
        {
            Target a = new MemoryTarget(), b = new MemoryTarget();
            var targets = new TargetCollection(new[] { a });
            targets.Insert(0, b);
            // Inserting at 0 puts b ahead of a, and the copy constructor keeps that order, so
            // enumeration yields b then a.
            var copy = new TargetCollection(targets);
            var seen = new List<Target>();
            foreach (Target t in copy)
                seen.Add(t);
            Assert.Equal(new[] { b, a }, seen);
            Assert.Equal(1, copy.IndexOf(a));
            copy.Remove(b);
            Assert.False(copy.Contains(b));
            // Appending a collection to itself is expected to throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => copy.AddRange(copy));
        }

        [Fact]
        public void ConditionsEvaluateOnEvent()
        {
            ConditionExpression t = new ConditionLiteralExpression(true), f = new ConditionLiteralExpression(false);
            var layout = new ConditionLayoutExpression("${level}:${logger}:${message}");
            // The tree evaluates as true AND (false OR NOT false), which is true AND true, giving
            // true; ToString wraps each operand in parentheses.
            ConditionExpression expr = new ConditionAndExpression(t, new ConditionOrExpression(f, new ConditionNotExpression(f)));
            Assert.Equal(true, expr.Evaluate(Event));
            Assert.Equal("(True) and ((False) or (not(False)))", expr.ToString());
            // A false left operand yields false even when the right operand is null.
            Assert.Equal(false, new ConditionAndExpression(f, null).Evaluate(Event));
            Assert.Equal("Info:A.B:x=5", layout.Evaluate(Event));
            Assert.Equal("'${level}:${logger}:${message}'", layout.ToString());
            Assert.Same(LogLevel.Info, new ConditionLevelExpression().Evaluate(Event));
            Assert.Equal("A.B", new ConditionLoggerNameExpression().Evaluate(Event));
            Assert.Equal("x=5", new ConditionMessageExpression().Evaluate(Event));
            Assert.Equal("level logger message", new ConditionLevelExpression() + " " +
                new ConditionLoggerNameExpression() + " " + new ConditionMessageExpression());
            // Not applied to a layout, whose value is a string, throws InvalidCastException, so
            // Not needs a boolean operand.
            Assert.Throws<InvalidCastException>(() => new ConditionNotExpression(layout).Evaluate(Event));

            var layouts = new LayoutCollection();
            // PopulateLayouts descends through Not and And and collects only the layout operand,
            // which gives exactly one entry.
            new ConditionNotExpression(new ConditionAndExpression(layout, t)).PopulateLayouts(layouts);
            Assert.Equal("${level}:${logger}:${message}", layouts[0].Text);
            Assert.Single(layouts);
        }

        [Fact]
        public void ConditionMethodsCompare()
        {
            Assert.True(ConditionMethods.Equals2("a", "a"));
            // Equals2 treats int 1 and double 1.0 as different.
            Assert.False(ConditionMethods.Equals2(1, 1.0));
            Assert.True(ConditionMethods.Contains("abc", "b"));
            Assert.True(ConditionMethods.StartsWith("abc", "ab"));
            Assert.False(ConditionMethods.EndsWith("abc", "b"));
            Assert.Equal(3, ConditionMethods.Length("abc"));
        }

        [Fact]
        public void LoggerWritesToTargets()
        {
            var target = new MemoryTarget();
            // The target is added to the global list, and the finally block removes it so other
            // tests do not log into this list.
            LogManager.Targets.Add(target);
            try
            {
                // Named after the calling class, which is why the first event's logger name is
                // "Tests.NLogTests".
                Logger logger = LogManager.GetCurrentClassLogger();
                logger.Trace("GetFilesList({0})", "dir");
                // ErrorException logs at Error level and attaches the exception, which the second
                // event carries.
                logger.ErrorException("failed", new Exception("e"));
                Assert.Equal("Tests.NLogTests", target.Events[0].LoggerName);
                Assert.Equal("GetFilesList(dir)", target.Events[0].FormattedMessage);
                Assert.Same(LogLevel.Error, target.Events[1].Level);
                Assert.Equal("e", target.Events[1].Exception.Message);
            }
            finally
            {
                LogManager.Targets.Remove(target);
            }
        }
    }
}
