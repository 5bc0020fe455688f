using System;
using System.Threading;

namespace Authentic.Utile {
  /// <summary>
  /// Exécution et délégation des exceptions et des erreurs.
  /// </summary>
  public static class Try {
    /// <summary>
    /// Essayer une fonction et gérer les exceptions
    /// </summary>
    public static bool Once(Action action) {
      try {
        action();
        return true;
      } catch(Exception) {
        return false;
      }
    }

    /// <summary>
    /// Essayer une fonction et gérer les exceptions
    /// </summary>
    public static bool Once(Action action, out Exception ex) {
      ex = null;
      try {
        action();
        return true;
      } catch(Exception e) {
        ex = e;
        return false;
      }
    }
    
    /// <summary>
    /// Essayer une fonction et gérer les exceptions
    /// </summary>
    public static bool Once<R>(Action<R> action, R arg) {
      try {
        action(arg);
        return true;
      } catch(Exception) {
        return false;
      }
    }

    /// <summary>
    /// Essayer une fonction et gérer les exceptions
    /// </summary>
    public static bool Once<R>(Action<R> action, R arg, out Exception ex) {
      ex = null;
      try {
        action(arg);
        return true;
      } catch(Exception e) {
        ex = e;
        return false;
      }
    }

    /// <summary>
    /// Essayer une fonction et gérer les exceptions
    /// </summary>
    public static bool Once<R>(Func<R> function, out R result) {
      try {
        result = function();
        return true;
      } catch(Exception) {
        result = default(R);
        return false;
      }
    }

    /// <summary>
    /// Essayer une fonction et gérer les exceptions
    /// </summary>
    public static bool Once<R>(Func<R> function, out R result, out Exception ex) {
      ex = null;
      try {
        result = function();
        return true;
      } catch(Exception e) {
        ex = e;
        result = default(R);
        return false;
      }
    }

    /// <summary>
    /// Essayer une action, nbRetry peut essayé en cas d'exceptions.
    /// </summary>
    public static bool AndRetry(Action action, uint nbRetry) {
      // nbRetry counts extra attempts: 0 runs once, 2 runs up to three times.
      for(uint attempt = 0; ; attempt++) {
        try {
          action();
          return true;
        } catch(Exception) {
          // Every exception is swallowed; the caller learns only that all attempts failed.
          if(attempt >= nbRetry)
            return false;
        }
      }
    }

    /// <summary>
    /// Essayer une action, nbRetry peut essayé en cas d'exceptions.
    /// </summary>
    public static bool WaitAndRetry(Action action, uint nbRetry, TimeSpan wait) {
      for(uint attempt = 0; ; attempt++) {
        try {
          action();
          return true;
        } catch(Exception) {
          if(attempt >= nbRetry)
            return false;
        }
        // The pause comes only between failed attempts, never after the last one or after a
        // success.
        if(wait > TimeSpan.Zero)
          Thread.Sleep(wait);
      }
    }

    /// <summary>
    /// Essayer une action, nbRetry peut essayé en cas d'exceptions.
    /// </summary>
    public static bool WaitAndRetry(Action action, uint nbRetry, Func<uint, TimeSpan> wait) {
      for(uint attempt = 0; ; attempt++) {
        try {
          action();
          return true;
        } catch(Exception) {
          if(attempt >= nbRetry)
            return false;
        }
        // The callback gets the index of the attempt that just failed, starting at 0, so it can
        // grow the delay; a null callback means no pause.
        var delay = wait != null ? wait(attempt) : TimeSpan.Zero;
        if(delay > TimeSpan.Zero)
          Thread.Sleep(delay);
      }
    }
  }
}
