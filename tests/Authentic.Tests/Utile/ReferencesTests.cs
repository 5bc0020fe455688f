/*
 * Tests for the reference and control-flow helpers: Result combining and chaining, Try retry
 * counts, value proxies that forward reads and writes to a delegate, lazy Ref and Functor values,
 * callbacks on a completion, and Option. Several tests use a mutable local to count calls or to
 * change a value after a lazy wrapper has been built.
 */
using System;
using Authentic.Utile;
using Xunit;

namespace Authentic.Tests.Utile
{
    /// <summary>
    /// Result/Try, proxies and references, functors, completions, Option.
    /// </summary>
    public class ReferencesTests
    {
        [Fact]
        public void Result_CombineAndChains()
        {
            // Combine returns the first failure's message, "x", not the later "y".
            Assert.Equal("x", Result.Combine(Result.Ok(), Result.Fail("x"), Result.Fail("y")).Message);
            // Combining nothing counts as success.
            Assert.True(Result.Combine().IsSuccess);
            var ran = false;
            Assert.True(Result.Fail("x").OnSuccess(() => ran = true).IsFailure);
            Assert.False(ran);
            // 2 is doubled to 4, and OnBoth gets the result as a Result, which is cast back to
            // read its Value.
            Assert.Equal(4, Result.Ok(2).OnSuccess(v => Result.Ok(v * 2)).OnBoth(r => ((Result<int>)r).Value));
        }

        [Fact]
        public void Try_RetriesUntilSuccessOrCount()
        {
            var calls = 0;
            // With 2 retries the action may run three times in all. It stops throwing on the third
            // call, so AndRetry succeeds with calls at 3.
            Assert.True(Try.AndRetry(() => { if (++calls < 3) throw new Exception(); }, 2));
            Assert.Equal(3, calls);
            calls = 0;
            // With 1 retry and an action that always throws, it runs twice and then returns false.
            Assert.False(Try.AndRetry(() => { calls++; throw new Exception(); }, 1));
            Assert.Equal(2, calls);
            // Once catches the exception and hands it back through the out parameter.
            Assert.False(Try.Once((Action)(() => throw new InvalidOperationException("z")), out Exception ex));
            Assert.Equal("z", ex.Message);
        }

        [Fact]
        public void Proxy_DelegatesReadsAndWrites()
        {
            var a = new Proxy<int>();
            var b = new Proxy<int>();
            // After delegation, a and b share one value: a write through a lands in b, and a write
            // on b is seen through a.
            a.Delegate((IProxy<int>)b);
            a.Set(7);
            Assert.Equal(7, b.Value);
            b.Set(9);
            Assert.Equal(9, a.Value);
        }

        [Fact]
        public void Proxy_DelegationLoopsAreRefused()
        {
            var a = new Proxy<int>();
            var b = new Proxy<int>();
            a.Delegate((IProxy<int>)b);
            b.Delegate((IProxy<int>)a);
            // The loop a to b to a is only detected on a read, which throws InvalidStateException.
            Assert.Throws<InvalidStateException>(() => a.Value);
            // A proxy delegating to itself, or taking itself as a value source, is refused at once
            // with ArgumentException.
            Assert.Throws<ArgumentException>(() => a.Delegate((IProxy<int>)a));
            Assert.Throws<ArgumentException>(() => a.Set((IVal<int>)a));
            var o = new ObservableProxy<int>(null, null);
            Assert.Throws<ArgumentException>(() => o.Delegate((IProxy<int>)o));
        }

        [Fact]
        public void Proxy_RedelegatingForgetsTheEarlierTarget()
        {
            var old = new Ref<int>(1);
            var a = new Proxy<int>();
            // Once a is re-delegated to a new proxy, its writes no longer reach the earlier Ref,
            // which keeps 1.
            a.Delegate((IRef<int>)old);
            a.Delegate((IProxy<int>)new Proxy<int>());
            a.Set(7);
            Assert.Equal(1, old.Value);

            var oldRef = new Ref<int>(1);
            var o = new ObservableProxy<int>(null, null);
            // The factory form of Delegate on ObservableProxy follows the same rule: the old
            // target keeps its value.
            o.Delegate(() => (IRef<int>)oldRef);
            o.Delegate(() => (IProxy<int>)new Proxy<int>());
            o.Set(7);
            Assert.Equal(1, oldRef.Value);
        }

        [Fact]
        public void Ref_LazyAndAdd()
        {
            var calls = 0;
            // Ref.Once runs the factory on the first read only, so calls stays at 1.
            var once = Ref.Once(() => ++calls);
            Assert.Equal(1, once.Value);
            Assert.Equal(1, once.Value);
            var g = new Ref<int>(2);
            Ref<int> to = null;
            // Add stores the sum in the ref argument and returns that same object. The sum tracks
            // its operands live, so after g changes to 10 it reads 10 + 3 = 13.
            var sum = IntegerEx.Add(ref to, g, new Ref<int>(3));
            Assert.Same(sum, to);
            g.Set(10);
            Assert.Equal(13, to.Value);
        }

        [Fact]
        public void Functor_MapsLazily()
        {
            Assert.Equal(20, Functor.Of(2).Map(x => x * 10).Value);
            var n = 1;
            // A Functor built from a function reads it only when Value is asked for, so the map
            // sees n = 5 and gives 6.
            var f = Functor.Of(() => n).Map(x => x + 1);
            n = 5;
            Assert.Equal(6, f.Value);
        }

        [Fact]
        public void Completion_RunsEveryCallbackEvenAfterAFailure()
        {
            var c = new SimpleCompletion<int>();
            var got = 0;
            // The first callback throws, yet Complete still hands 4 to the second one and does not
            // let the exception escape.
            c.OnCompleted(r => throw new Exception());
            c.OnCompleted(r => got = r);
            c.Complete(4);
            Assert.Equal(4, got);
        }

        [Fact]
        public void Option_SomeCreateAndNone()
        {
            Assert.Equal(3, Option.Some(3).Value);
            Assert.False(Option.Create<string>(null).HasValue);
            Assert.Equal(4, Option.Create((int?)4).Value);
            // Some refuses a null input, while Create turns it into an empty Option whose Value
            // throws InvalidOperationException.
            Assert.Throws<ArgumentNullException>(() => Option.Some((int?)null));
            Assert.Throws<InvalidOperationException>(() => Option.Create((int?)null).Value);
        }
    }
}
