using System;

namespace Authentic.Utile
{
 /// <summary>
 /// Owns one disposable value and releases it at most once, however often Dispose is called.
 /// </summary>
 public class DisposableBox<T> :IDisposable
      where T : IDisposable
 {
    public DisposableBox(T _disposable)
       { Disposable = _disposable; }

    public T Disposable { get; }

    private bool disposedValue = false;

    protected virtual void Dispose(bool disposing)
    {
      if (!disposedValue)
      {
         if (disposing)
         {
            Disposable?.Dispose();
         }
      }
      // Set even when disposing is false, so a later Dispose() will not release the wrapped value.
      disposedValue = true;
    }

    // This code added to correctly implement the disposable pattern.
    public void Dispose()
    {
      Dispose(true);
    }

    // A T is transformable into a DisposableBox
    public static explicit operator DisposableBox<T>(T disposable)
       { return new DisposableBox<T>(disposable); }
 }
}
