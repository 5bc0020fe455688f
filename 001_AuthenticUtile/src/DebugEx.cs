using System;
using System.Diagnostics;

namespace Authentic.Utile
{
    /// <summary>
    /// DDD conventions:
    /// - Quid(...) described the implicit hyphotesis made.
    /// </summary>
    public static class DebugEx
    {
        public static void Nop()
        {
        }

        /// <summary>
        /// Returned by Quid so hypotheses can be chained; Hypothese only returns the same instance.
        /// </summary>
        public class Question
        {
            public Question Hypothese(string description) {
                return this;
            }
        }

        /// <summary>
        /// Whatever your question... is.
        /// This hypothesis come with a brief comment.
        /// If the hypothesis is not confirmed or false you must fix it.
        /// </summary>
        /// <param name="debuggerBreak">True to break into the attached debugger, false otherwise.</param>
        /// <param name="description">Brief description of the hypothesis, as a comment.</param>
        public static Question Quid(string description, bool debuggerBreak = false)          
        {
            // Breaks only when a debugger is attached and debuggerBreak is true; otherwise the
            // call has no effect.
            if (Debugger.IsAttached & debuggerBreak)
                Debugger.Break();
            return new Question();
        }

        public static void Quid(bool debuggerBreak = false)
        {
            if (Debugger.IsAttached & debuggerBreak)
                Debugger.Break();
        }

        /// <summary>
        /// Describes a task that is still to be done.
        /// </summary>
        /// <param name="debuggerBreak">True to break into the attached debugger, false otherwise.</param>
        /// <param name="description">Brief description of the task, as a comment.</param>
        public static void ToDo(string description = null, bool debuggerBreak = false)
        {
            if (Debugger.IsAttached)
            {
                if (debuggerBreak)
                    Debugger.Break();
            }
        }

        public static void ToDo(bool debuggerBreak)
        {
            if (Debugger.IsAttached & debuggerBreak)
                Debugger.Break();
        }

        /// <summary>
        /// Describes a task that is still to be done with a REQUIRED DEADLINE.
        /// 
        /// Prefer Doing(...) for a smoother end of developpement and the
        /// gentle awakening of the executioner.
        /// 
        /// </summary>
        /// <param name="description">Mandatory. This description will help you to remember why it should be done.</param>
        /// <param name="deadline">The date that must never be passed or else you must think at some other way to fix it.</param> 
        public static void ToDo(System.DateTime deadline, string description = null) {
            if (System.DateTime.Now > deadline)
            {
                if (Debugger.IsAttached)
                {
                    // With a debugger attached, execution stops here first, and the exception is
                    // still thrown on resume.
                    Debugger.Break();
                }
                throw new Exception("Vous devez finaliser ce point TODO: "+description);
            }
        }

        /// <summary>
        /// Same as ToDo(..) but with one extra day of grace.
        /// </summary>
        /// <param name="deadline">The deadline, to which one day of grace is added.</param>
        public static void Doing(System.DateTime deadline, string description = null)
        {
            // A deadline at midnight starts throwing only from midnight one day later.
            ToDo(deadline.AddDays(1), description);
        }

        /// <summary>
        /// A task that will vanish at next revision.
        /// </summary>
        public static void ToDo(Version version, string description = null)
        {
        }
    }

}
