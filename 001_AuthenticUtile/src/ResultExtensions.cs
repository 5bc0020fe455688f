/*
 * Chaining helpers for Result: each OnSuccess overload runs its delegate only when the incoming
 * result succeeded and otherwise passes the failure on, OnFailure runs only on failure, and OnBoth
 * always runs.
 */
using System;

namespace Authentic.Utile
{
    public static class ResultExtensions
    {
        public static Result OnSuccess(this Result result, Func<Result> func)
        {
            if (result.IsFailure) return result;
            return func();
        }

        public static Result OnSuccess(this Result result, Action action)
        {
            if (result.IsFailure) return result;
            action();
            return Result.Ok();
        }

        public static Result OnSuccess<T>(this Result<T> result, Action<T> action)
        {
            // A failed Result<T> is returned as its base type; on success the outcome is a new Ok
            // carrying no value.
            if (result.IsFailure) return result;
            action(result.Value);
            return Result.Ok();
        }

        public static Result<T> OnSuccess<T>(this Result result, Func<T> func)
        {
            // The failure converted to Result<T> keeps only the message; InnerException is not
            // carried over.
            if (result.IsFailure) return Result.Fail<T>(result.Message);
            return Result.Ok<T>(func());
        }

        public static Result<T> OnSuccess<T>(this Result result, Func<Result<T>> func)
        {
            if (result.IsFailure) return Result.Fail<T>(result.Message);
            return func();
        }

        public static Result OnSuccess<T>(this Result<T> result, Func<T, Result> func)
        {
            if (result.IsFailure) return result;
            return func(result.Value);
        }

        public static Result OnFailure(this Result result, Action action)
        {
            if (result.IsFailure)
                action();
            return result;
        }

        public static Result OnBoth(this Result result, Action<Result> action)
        {
            action(result);
            return result;
        }

        /// <summary>
        /// Returns whatever func produces, so the chain ends here unless func returns a Result.
        /// </summary>
        public static T OnBoth<T>(this Result result, Func<Result, T> func)
        {
            return func(result);
        }
    }
}
