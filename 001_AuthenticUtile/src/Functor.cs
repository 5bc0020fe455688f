using System;

namespace Authentic.Utile
{
    /// <summary>
    /// Shorthand factories; with a single argument, the of&lt;R&gt;(Func&lt;R&gt;) and
    /// of&lt;R&gt;(R) overloads are resolved by the argument type.
    /// </summary>
    public static class fn
    {
        public static Actor of(Action evaluation)
        {
            return new Actor(evaluation);
        }

        public static Actor<T> of<T>(Action<T> evaluation)
        {
            return new Actor<T>(evaluation);
        }

        public static Actor<T1, T2> of<T1, T2>(Action<T1, T2> evaluation)
        {
            return new Actor<T1, T2>(evaluation);
        }

        public static Functor<R> of<R>(Func<R> evaluation)
        {
            return new Functor<R>(evaluation);
        }

        public static Functor<R> of<R>(R value)
        {
            return new Functor<R>(value);
        }

        public static Functor<T, R> of<T, R>(Func<T, R> evaluation)
        {
            return new Functor<T, R>(evaluation);
        }

        public static Functor<T1, T2, R> of<T1, T2, R>(Func<T1, T2, R> evaluation)
        {
            return new Functor<T1, T2, R>(evaluation);
        }
    }

    public class Functor
    {
        public static Functor<R> Of<R>(Func<R> evaluation)
        {
            return new Functor<R>(evaluation);
        }

        public static Functor<R> Of<R>(R value)
        {
            return new Functor<R>(value);
        }

        public static Functor<T, R> Of<T, R>(Func<T, R> evaluation)
        {
            return new Functor<T, R>(evaluation);
        }

        public static Functor<T1, T2, R> Of<T1, T2, R>(Func<T1, T2, R> evaluation)
        {
            return new Functor<T1, T2, R>(evaluation);
        }
        
        public Action Func { get; private set; }

        public delegate R Handler0<R>();
        public delegate R Handler1<T,R>(T t);
        public delegate R Handler2<T1, T2, R>(T1 t1, T2 t2);


        public Functor(Action evaluation)
        {
            Func = evaluation;
        }
    }

    public class Actor : Functor<@void>
    {
        public Actor(Action evaluation)
            : base(() =>
        {
            evaluation();
            return @void.Value;
        })
        { }
    }
    /// <summary>
    /// Pour que les fonctions "void" puissent être utilisées à la place des fonctions retournant un résultat (de type void ?)
    /// </summary>
    public sealed class @void
    {
        public static Func<@void> fn(Action action)
        {
            return () =>
            {
                action();
                return Value;
            };
        }
        /// <summary>
        /// Has no setter or initializer, so Value is always null; callers must not rely on it being
        /// non-null.
        /// </summary>
        public static @void Value { get; }
    }
    /// <summary>
    /// Représente une fonction qui retourne une valeur (non void)
    /// </summary>
    public class Functor<R>
    {
        /// <summary>
        /// La fonction traitée par le foncteur (la fonction f en informatique classique)
        /// </summary>
        public Func<R> Func { get; private set; }

        public Functor(Func<R> evaluation)
        {
            Func = evaluation;
        }

        public Functor(R value)
        {
            // The value is captured once; Func always returns the same instance.
            Func = () => value;
        }

        /// <summary>
        /// Applique la fonction que le foncteur représente à l'entrée "mapping"
        /// </summary>
        /// <returns>retourne un nouveau foncteur représentant "f o mapping"</returns>
        public Functor<R1> Map<R1>(Func<R, R1> mapping)
        {
            // Lazy: mapping and Func both run again on every read of Value.
            return new Functor<R1>(() => mapping(Func()));
        }

        /// <summary>
        /// Re-evaluates Func on each read; side effects repeat.
        /// </summary>
        public R Value { get { return Func(); } }

        public static implicit operator Functor<R>(Func<R> evaluation)
        {
            return new Functor<R>(evaluation);
        }

        public static implicit operator Functor<R>(R value)
        {
            return new Functor<R>(value);
        }

        public static explicit operator Func<R>(Functor<R> functor)
        {
            return functor.Func;        
        }
    }

    /// <summary>
    /// Foncteur prenant une entrée de type T et retournant R.
    /// </summary>
    public class Functor<T,R>
    {
        public delegate R Handler(T t);
        /// <summary>
        ///Fonction appliquée par le foncteur
        /// </summary>
        public Func<T,R> Func { get; private set; }
        /// <summary>
        /// Crée un foncteur en décrivant la fonction appliquée par une Func
        /// </summary>
        public Functor(Func<T,R> evaluation)
        {
            Func = evaluation;
        }

        public Functor(Func<T, Functor<R>> evaluation)
        {
            // The inner functor is built and evaluated on every call.
            Func = t => evaluation(t).Value;
        }

        /// <summary>
        /// on a connaissance du résultat de la fonction que l'on applique sur une entrée d'argument T : conséquence directe de la déclaration "next" dans l'énoncé de "composition"
        /// </summary>
        /// <returns>
        /// Retourne un foncteur représentant la fonction appliquant "next " à la valeur retournée par la fonction représentée par le foncteur appelant
        /// next o functor.Func(arg) s'exprimerait en mathématique f(g(x)) avec F:x->R1, functor=g : x -> R, next = f: R->R1
        /// </returns>
        public Functor<T, R1> Map<R1>(Func<T,R,R1> mapping)
        {
            // The mapping receives the original input as well as the result, so it can combine
            // both.
            return new Functor<T, R1>(t => mapping(t, Func(t)));
        }

        public Functor<R> Reduce(T arg)
        {
            // Binds arg now but runs Func only when the result is read.
            Func<R> functionReduction = () => Func(arg);

            return new Functor<R>(functionReduction);
        }

        public Functor<R> Reduce(Func<T> mapping)
        {
            // mapping is called again on each evaluation, not once.
            return new Functor<R>(() => Func(mapping()));
        }

        public static implicit operator Functor<T, R>(Func<T, R> evaluation)
        {
            return new Functor<T, R>(evaluation);
        }
        public static implicit operator Functor<T, R>(Handler evaluation)
        {
            return new Functor<T, R>(t => evaluation(t));
        }

        public static implicit operator Functor<T, R>(Func<T, Functor<R>> evaluation)
        {
            return new Functor<T, R>(new Func<T,R>(t => evaluation(t).Func())); 
        }
        public static explicit operator Func<T, R>(Functor<T,R> ftor)
        {
            return ftor.Func;
        }
    }

    public class Actor<T> : Functor<T,@void>
    {
        public Actor(Action<T> evaluation)
            : base(t =>
        {
            evaluation(t);
            return @void.Value;
        })
        { }
    }

    /// <summary>
    /// Représente une fonction à deux entrées de type T1 et T2 retournant un type R
    /// </summary>
    public class Functor<T1, T2, R>
    {
        public Func<T1, T2, R> Func { get; private set; }

        public Functor(Func<T1, T2, R> evaluation)
        {
            Func = evaluation;
        }

        public Functor<T1, T2, R1> Map<R1>(Func<T1, T2, R, R1> mapping)
        {
            Func<T1, T2, R1> mapping2 = (t1, t2) => mapping(t1, t2, Func(t1, t2));
            return new Functor<T1, T2, R1>(mapping2);
        }

        /// <summary>
        /// Reduction de la fonction représentée par le foncteur en une fonction d'arité 1 = en fixant le premier paramètre de la fonction function que la classe représente
        /// </summary>
        public Functor<T2, R> Reduce(T1 arg1)
        {
            Func<T2, R> function = t2 => Func(arg1, t2);
            return new Functor<T2, R>(function);
        }

        public Functor<R> Reduce(T1 arg1, T2 arg2)
        {
            Func<R> function = () => Func(arg1, arg2);
            return new Functor<R>(function);
        }

        public Functor<T2, R> Reduce(Func<T1> mapping1)
        {
            // mapping1 runs on every call of the returned function.
            Func<T2, R> function = t2 => Func(mapping1(), t2);  
            return new Functor<T2, R>(function );
        }

        public Functor<R> Reduce(Func<T1> mapping1, Func<T2> mapping2)
        {
            // Argument order: mapping1 is evaluated before mapping2.
            Func<R> function = () => Func(mapping1(), mapping2());
            return new Functor<R>(function);
        }

        public static implicit operator Functor<T1, T2, R>(Func<T1, T2, R> evaluation)
        {
            return new Functor<T1, T2, R>(evaluation);
        }

        public static explicit operator Func<T1, T2, R>(Functor<T1, T2, R> ftor)
        {
            return ftor.Func;
        }

    }

    public class Actor<T1,T2> : Functor<T1,T2,@void>
    {
        public Actor(Action<T1,T2> evaluation)
            : base((t1,t2) =>
        {
            evaluation(t1,t2);
            return @void.Value;
        })
        { }
    }

    public class Functor<T1, T2, T3, R>
    {
        public Func<T1, T2, T3, R> Func { get; private set; }

        public Functor(Func<T1, T2, T3, R> evaluation)
        {
            Func = evaluation;
        }

        public Functor<T1, T2, T3, R1> Map<R1>(Func<T1, T2, T3, R, R1> mapping)
        {
            Func<T1, T2, T3, R1> mapping2 = (t1, t2, t3) => mapping(t1, t2, t3, Func(t1, t2, t3));
            return new Functor<T1, T2, T3, R1>(mapping2);
        }

        public Functor<R> Reduce(T1 arg1, T2 arg2, T3 arg3)
        {
            Func<R> function = () => Func(arg1, arg2, arg3);
            return new Functor<R>(function);
        }

        public Functor<T2, T3, R> Reduce(T1 arg1)
        {
            Func<T2, T3, R> function = (t2, t3) => Func(arg1, t2, t3);
            return new Functor<T2,T3,R>(function);
        }

        public Functor<R> Reduce(Func<T1> mapping1, Func<T2> mapping2, Func<T3> mapping3)
        {
            Func<R> function = () => Func(mapping1(), mapping2(), mapping3());
            return new Functor<R>(function);
        }

        public Functor<T2, T3, R> Reduce(Func<T1> mapping1)
        {
            Func<T2, T3, R> function = (t2,t3) => Func(mapping1(), t2, t3);
            return new Functor<T2, T3, R>(function);
        }


        public static implicit operator Functor<T1, T2, T3, R>(Func<T1, T2, T3, R> evaluation)
        {
            return new Functor<T1, T2, T3, R>(evaluation);
        }

        public static explicit operator Func<T1, T2, T3, R>(Functor<T1, T2, T3, R> ftor)
        {
            return ftor.Func;
        }

    }
}
