using System;
using System.Collections.Generic;

namespace lordaLio.Collections
{
    /// <summary>
    /// Hashedstack class. Uses Hash/KeyofDictionary to look up the stack in question.
    /// </summary>
    public class HashedStack<T>
    {
        /// <summary>
        /// Each key owns its own stack; keys are compared with the default ordinal string comparer,
        /// so "A" and "a" are separate stacks.
        /// </summary>
        protected readonly Dictionary<String, Stack<T>> Stacks;

        /// <summary>
        /// Reading any key creates an empty stack for it if none exists, so even Pop or PopEach on
        /// an unknown key leaves an entry behind. A null key throws from the dictionary.
        /// </summary>
        private Stack<T> this[string key]
        {
            get
            {
                if (!Stacks.ContainsKey(key))
                    Stacks.Add(key, new Stack<T>());
                return Stacks[key];
            }
        }

        /// <summary>
        /// Construct a new instance of the HashedStack class.
        /// </summary>
        public HashedStack()
        {
            Stacks = new Dictionary<String, Stack<T>>();
        }

        /// <summary>
        /// Pushes an new item onto the top of a stack.
        /// </summary>
        /// <param name="key">The key of the stack</param>
        /// <param name="value">The value to push to the stack</param>
        public HashedStack<T> Push(string key, T value)
        {
            this[key].Push(value);
            return this;
        }
        /// <summary>
        /// Pushes an new item onto the top of a stack.
        /// </summary>
        /// <param name="key">The key of the stack</param>
        /// <param name="values">The values to push to the stack</param>
        public HashedStack<T> Push(string key, IEnumerable<T> values)
        {
            // Items are pushed in enumeration order, so the last value of values ends on top:
            // pushing 1, 2, 3 makes the next Pop return 3.
            foreach (var value in values)
                this[key].Push(value);
            return this;
        }
        /// <summary>
        /// Removes and returns the object at the top of the stack.
        /// </summary>
        /// <param name="key">The key of the stack</param>
        /// <returns>The object removed from the top of the stack</returns>
        public T Pop(string key)
        {
            // Throws InvalidOperationException when the stack for key is empty, including a key
            // never pushed to.
            return this[key].Pop();
        }
        /// <summary>
        /// Pops all items from the stack behind the key.
        /// </summary>
        /// <param name="key">stack key</param>
        /// <param name="popAction">Gets an item from the stack.</param>
        public HashedStack<T> PopEach(string key, Action<T> popAction)
        {
            // Drains in last-in-first-out order until the stack is empty; items that popAction
            // pushes back onto the same key are drained too, so the loop ends only once it stops
            // refilling.
            while (this[key].Count > 0)
            {
                popAction(Pop(key));
            }
            return this;
        }
    }
}
