/*
 * Mutable position-named counterparts of System.Tuple in several arities. Each class has a
 * parameterless constructor, so it can start empty and be filled position by position, and a
 * constructor that assigns every position in argument order. The positions are plain
 * auto-properties that raise no change notification, so a binding that reads them is not told when
 * they are reassigned. Equals and GetHashCode are not overridden, so two instances with the same
 * values are still different keys in a dictionary and unequal in comparisons.
 */
namespace Quabevo.Core.Infrastructure
{
    /// <summary>
    /// A mutable group of values, read and set by position (First, Second, ...); report view
    /// models use it for chart rows and for the totals of a report page.
    /// </summary>
    public class CommonTuple<T1, T2>
    {
        /// <summary>
        /// Leaves each position at its type's default value, such as null, 0 or false, for callers
        /// that fill the positions afterwards.
        /// </summary>
        public CommonTuple()
        {
        }

        /// <summary>
        /// Assigns the arguments to positions in order. For example, new CommonTuple&lt;string,
        /// decimal&gt;("Jan", 12.5m) gives First "Jan" and Second 12.5.
        /// </summary>
        public CommonTuple(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; set; }
        public T2 Second { get; set; }
    }

    /// <summary>
    /// Three positions. As in every arity, each position has its own type parameter, so mixed types
    /// need no casts.
    /// </summary>
    public class CommonTuple<T1, T2, T3>
    {
        public CommonTuple()
        {
        }

        public CommonTuple(T1 first, T2 second, T3 third)
        {
            First = first;
            Second = second;
            Third = third;
        }

        public T1 First { get; set; }
        public T2 Second { get; set; }
        public T3 Third { get; set; }
    }

    public class CommonTuple<T1, T2, T3, T4>
    {
        public CommonTuple()
        {
        }

        public CommonTuple(T1 first, T2 second, T3 third, T4 fourth)
        {
            First = first;
            Second = second;
            Third = third;
            Fourth = fourth;
        }

        public T1 First { get; set; }
        public T2 Second { get; set; }
        public T3 Third { get; set; }
        public T4 Fourth { get; set; }
    }

    /// <summary>
    /// Five positions. Callers may set them in any order after the parameterless constructor.
    /// </summary>
    public class CommonTuple<T1, T2, T3, T4, T5>
    {
        public CommonTuple()
        {
        }

        public CommonTuple(T1 first, T2 second, T3 third, T4 fourth, T5 fifth)
        {
            First = first;
            Second = second;
            Third = third;
            Fourth = fourth;
            Fifth = fifth;
        }

        public T1 First { get; set; }
        public T2 Second { get; set; }
        public T3 Third { get; set; }
        public T4 Fourth { get; set; }
        public T5 Fifth { get; set; }
    }

    public class CommonTuple<T1, T2, T3, T4, T5, T6>
    {
        public CommonTuple()
        {
        }

        public CommonTuple(T1 first, T2 second, T3 third, T4 fourth, T5 fifth, T6 sixth)
        {
            First = first;
            Second = second;
            Third = third;
            Fourth = fourth;
            Fifth = fifth;
            Sixth = sixth;
        }

        public T1 First { get; set; }
        public T2 Second { get; set; }
        public T3 Third { get; set; }
        public T4 Fourth { get; set; }
        public T5 Fifth { get; set; }
        public T6 Sixth { get; set; }
    }

    /// <summary>
    /// Eight positions, named First through Eighth. The constructor arguments map one to one onto
    /// them.
    /// </summary>
    public class CommonTuple<T1, T2, T3, T4, T5, T6, T7, T8>
    {
        public CommonTuple()
        {
        }

        public CommonTuple(T1 first, T2 second, T3 third, T4 fourth, T5 fifth, T6 sixth, T7 seventh, T8 eighth)
        {
            First = first;
            Second = second;
            Third = third;
            Fourth = fourth;
            Fifth = fifth;
            Sixth = sixth;
            Seventh = seventh;
            Eighth = eighth;
        }

        public T1 First { get; set; }
        public T2 Second { get; set; }
        public T3 Third { get; set; }
        public T4 Fourth { get; set; }
        public T5 Fifth { get; set; }
        public T6 Sixth { get; set; }
        public T7 Seventh { get; set; }
        public T8 Eighth { get; set; }
    }

    /// <summary>
    /// The ninth position is spelled Nineth, so any code or binding path that names it must use
    /// that spelling.
    /// </summary>
    public class CommonTuple<T1, T2, T3, T4, T5, T6, T7, T8, T9>
    {
        public CommonTuple()
        {
        }

        public CommonTuple(T1 first, T2 second, T3 third, T4 fourth, T5 fifth, T6 sixth, T7 seventh, T8 eighth, T9 nineth)
        {
            First = first;
            Second = second;
            Third = third;
            Fourth = fourth;
            Fifth = fifth;
            Sixth = sixth;
            Seventh = seventh;
            Eighth = eighth;
            Nineth = nineth;
        }

        public T1 First { get; set; }
        public T2 Second { get; set; }
        public T3 Third { get; set; }
        public T4 Fourth { get; set; }
        public T5 Fifth { get; set; }
        public T6 Sixth { get; set; }
        public T7 Seventh { get; set; }
        public T8 Eighth { get; set; }
        public T9 Nineth { get; set; }
    }

    /// <summary>
    /// Ten positions. Nineth keeps the same spelling here, and Tenth follows it.
    /// </summary>
    public class CommonTuple<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>
    {
        public CommonTuple()
        {
        }

        public CommonTuple(T1 first, T2 second, T3 third, T4 fourth, T5 fifth, T6 sixth, T7 seventh, T8 eighth, T9 nineth, T10 tenth)
        {
            First = first;
            Second = second;
            Third = third;
            Fourth = fourth;
            Fifth = fifth;
            Sixth = sixth;
            Seventh = seventh;
            Eighth = eighth;
            Nineth = nineth;
            Tenth = tenth;
        }

        public T1 First { get; set; }
        public T2 Second { get; set; }
        public T3 Third { get; set; }
        public T4 Fourth { get; set; }
        public T5 Fifth { get; set; }
        public T6 Sixth { get; set; }
        public T7 Seventh { get; set; }
        public T8 Eighth { get; set; }
        public T9 Nineth { get; set; }
        public T10 Tenth { get; set; }
    }
}
