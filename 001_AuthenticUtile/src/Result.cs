/*
 * Outcome objects carrying success or failure, a message, an optional exception and, in Result<T>,
 * a value. The constructors are not public, so callers get instances from the static Ok and Fail
 * factories or Combine, and no state changes after construction. ResultExtensions chains further
 * steps on these instances.
 */
using System;

namespace Authentic.Utile
{
    public class Result
    {
        private bool m_Success;
        private string m_Message;
        private Exception m_Exception;

        public bool IsSuccess
        {
            get { return m_Success; } 
            private set { m_Success = value; }
        }

        public string Message
        {
            get { return m_Message; }
            private set { m_Message = value; }
        }

        public bool IsFailure { get { return !IsSuccess; } }

        public Exception InnerException {
            get { return m_Exception; }
        }

        protected Result(bool success, string msg, Exception ex)
        {
            this.m_Success = success;
            this.m_Message = msg;
            this.m_Exception = ex;
        }

        /// <summary>
        /// Without a message, Message stays null, whereas Ok sets it to an empty string.
        /// </summary>
        public static Result Fail(string message = null, Exception ex = null) {
            return new Result(false, message, ex);
        }

        /// <summary>
        /// A failed Result&lt;T&gt; holds default(T) as its Value.
        /// </summary>
        public static Result<T> Fail<T>(string message = null, Exception ex = null) {
            return new Result<T>(default (T), false, message, ex);
        }

        /// <summary>
        /// Reads ex.Message, so passing null throws NullReferenceException here.
        /// </summary>
        public static Result Fail(Exception ex)
        {
            return new Result(false, ex.Message, ex);
        }

        public static Result<T> Fail<T>(Exception ex)
        {
            return new Result<T>(default(T), false, ex.Message, ex);
        }

        public static Result Ok()
        {
            return new Result(true, String.Empty, null);
        }

        public static Result<T> Ok<T>(T value)
        {
            return new Result<T>(value, true, String.Empty);
        }

        /// <summary>
        /// Returns the first failure the results includes. 
        /// If all the results succeeded, returns a new success.
        /// </summary>
        /// <param name="results">Group of results to combine.</param>
        /// <returns>The first failed result or a brand new success result.</returns>
        public static Result Combine(params Result[] results)
        {
            // Returns the first failing instance itself, in argument order; an empty list gives a
            // new Ok.
            foreach (var result in results)
            {
                if (result.IsFailure)
                    return result;
            }

            return Ok();
        }
    }

    public class Result<T> : Result
    {
        private T _value;
        public T Value
        {
            get { return _value; }
            private set { _value = value; }
        }

        /// <summary>
        /// protected internal lets Result's Ok&lt;T&gt; and Fail&lt;T&gt; factories, in the same
        /// assembly, construct it.
        /// </summary>
        protected internal Result(T val, bool success, string msg, Exception ex = null) : base(success, msg, ex)
        {
            Value = val;
        }
    }
}
