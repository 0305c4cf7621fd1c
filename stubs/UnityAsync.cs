// Stand-in for UnityAsync, which no registry here serves: awaiting a condition that the engine's
// frame loop checks once a frame.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace UnityAsync
{
    public static class Await
    {
        public static AwaitUntil Until(Func<bool> condition) => new AwaitUntil(condition);
    }

    /// <summary>
    /// Awaitable once tied to an owner. The condition is checked inside each frame, where the
    /// awaiting code then resumes; the wait is dropped once the owner is destroyed.
    /// </summary>
    public class AwaitUntil : INotifyCompletion
    {
        private readonly Func<bool> condition;
        private UnityEngine.Object owner;

        internal AwaitUntil(Func<bool> condition)
        {
            this.condition = condition;
        }

        public AwaitUntil ConfigureAwait(UnityEngine.Object owner)
        {
            this.owner = owner;
            return this;
        }

        public AwaitUntil GetAwaiter() => this;

        public bool IsCompleted => false;

        public void GetResult()
        {
        }

        public void OnCompleted(Action continuation)
        {
            void Check()
            {
                if (owner == null)
                {
                    Engine.afterUpdate -= Check;
                }
                else if (condition())
                {
                    Engine.afterUpdate -= Check;
                    continuation();
                }
            }

            Engine.afterUpdate += Check;
        }
    }
}
