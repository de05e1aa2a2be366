using lordaLio.Collections;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents a list of entities.
    /// </summary>
    /// <typeparam name="T">A type that inherits from Entity.</typeparam>
    public class EntityList<T> : IConvertable, IList<T> where T : Entity
    {
        /// <summary>
        /// Holds the actual collection of entities.
        /// </summary>
        List<T> internalCollection = new List<T>();
        /// <summary>
        /// Checks if all proxies of the list have already been resolved.
        /// </summary>
        bool proxiesResolved;

        /// <summary>
        /// Creates a new instance of the EntityList class.
        /// </summary>
        public EntityList()
        {
        }

        /// <summary>
        /// Creates a new instance of the EntityList class.
        /// </summary>
        /// <param name="entities">An enumeration of entities.</param>
        public EntityList(IEnumerable<T> entities)
        {
            // Unlike EntityCollection, this list never checks for duplicates and keeps no separate
            // set of proxies.
            internalCollection.AddRange(entities);
        }

        /// <summary>
        /// Enumerates all entities of the given type.
        /// </summary>
        /// <typeparam name="TEntity">A type that inherits from Entity.</typeparam>
        /// <returns>An enumeration of entities.</returns>
        public IEnumerable<TEntity> GetEntities<TEntity>() where TEntity : T
        {
            Type entityType = typeof(TEntity);
            using (IEnumerator<T> entities = this.GetEnumerator())
            {
                while (entities.MoveNext())
                {
                    T entity = entities.Current;
                    if (entityType.IsAssignableFrom(entity.GetType()) && !entity.IsProxy) yield return (TEntity)entity;
                }
            }
        }

        #region Methods

        /// <summary>
        /// Executes the desired operation for all entities in the list.
        /// </summary>
        /// <param name="action">The operation to execute.</param>
        public void ForEach(Action<T> action)
        {
            foreach (T entity in this)
            {
                action.Invoke(entity);
            }
        }

        /// <summary>
        /// Adds the elements of the specified collection to the end of the System.Collections.Generic.List<T>
        /// </summary>
        /// <param name="collection">The collection whose elements should be added to the end of the System.Collections.Generic.List<T>.
        /// The collection itself cannot be null, but it can contain elements that are null,
        /// if type T is a reference type.</param>
        public void AddRange(IEnumerable<T> collection)
        {
            internalCollection.AddRange(collection);
            proxiesResolved = false;
        }

        /// <summary>
        /// Searches for the specified object and returns the zero-based index of the first occurrence within the entire System.Collections.Generic.List<T>.
        /// </summary>
        /// <param name="item">The object to locate in the System.Collections.Generic.List<T>. The value can be null for reference types.</param>
        /// <returns>The zero-based index of the first occurrence of item in the entire System.Collections.Generic.List<T>, if found; otherwise, –1.</returns>
        public int IndexOf(T item)
        {
            ResolveProxies();
            return internalCollection.IndexOf(item);
        }

        private void ResolveProxies()
        {
            if (proxiesResolved) return;
            //Touch all items to make proxies be resolved.
            List<T> tempList = this.ToList(); //not use a foreach loop, otherwise a 'collection was modified exception is thrown'
            // The flag is reset by Add, AddRange, Insert and the setter, so proxies added later
            // are resolved before IndexOf, Contains or Remove.
            proxiesResolved = true;
        }

        /// <summary>
        /// Inserts an item to the list at the specified index.
        /// </summary>      
        /// <param name="item">The object to locate in the System.Collections.Generic.List<T>. The value can be null for reference types.</param>
        public void Insert(int index, T item)
        {
            internalCollection.Insert(index, item);
            proxiesResolved = false;
        }

        /// <summary>
        /// Removes the element at the specified index of the System.Collections.Generic.List<T> .
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public void RemoveAt(int index)
        {
            internalCollection.RemoveAt(index);
        }

        /// <summary>
        /// Returns the entity at the specified index.
        /// </summary>
        /// <param name="index">The index of the entity to get or set.</param>
        public T this[int index]
        {
            get
            {
                Entity entity = (Entity)this.internalCollection[index];
                // A proxy is swapped for its resolved entity on first read. If it cannot be
                // resolved, the proxy itself is returned.
                if (entity.IsProxy && entity.Owner != null)
                {
                    Entity resolvedEntity = entity.Owner.ResolveEntity(entity.Handle);
                    if (resolvedEntity != null)
                    {
                        // The resolved entity is cast to T, so an owner that returns a different
                        // entity type throws here.
                        this.internalCollection[index] = (T)resolvedEntity;
                    }
                }
                return this.internalCollection[index];
            }
            set
            {
                // Allows duplicates and resets the resolved flag.
                this.internalCollection[index] = value;
                proxiesResolved = false;
            }
        }

        /// <summary>
        /// Adds an item to the System.Collections.Generic.ICollection<T>.
        /// </summary>
        /// <param name="item">The object to add to the System.Collections.Generic.ICollection<T>.</param>
        public void Add(T item)
        {
            internalCollection.Add(item);
            proxiesResolved = false;
        }

        /// <summary>
        /// Removes all items from the System.Collections.Generic.ICollection<T>.
        /// </summary>
        public void Clear()
        {
            internalCollection.Clear();
        }

        #endregion

        #region ICollection<T> Members

        /// <summary>
        /// Determines whether the System.Collections.Generic.ICollection<T> contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the System.Collections.Generic.ICollection<T>.</param>
        /// <returns>true if item is found in the System.Collections.Generic.ICollection<T>; otherwise, false.</returns>
        public bool Contains(T item)
        {
            ResolveProxies();
            return internalCollection.Contains(item);
        }

        /// <summary>
        /// Copies the elements of the System.Collections.Generic.ICollection<T> to an System.Array, starting at a particular System.Array index.
        /// </summary>
        /// <param name="array">The one-dimensional System.Array that is the destination of the elements copied from System.Collections.Generic.ICollection<T>.
        /// The System.Array must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            List<T> tempList = new List<T>();
            for (int i = 0; i < this.internalCollection.Count; i++) tempList.Add(this[i]); //resolve proxies
            tempList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of elements contained in the System.Collections.Generic.ICollection<T>.
        /// </summary>
        /// <returns>The number of elements contained in the System.Collections.Generic.ICollection<T>.</returns>
        public int Count
        {
            get
            {
                // Counts every stored item, the same range that the indexer accepts, including
                // unresolved proxies and invalid entities that enumeration hides.
                return this.internalCollection.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the System.Collections.Generic.ICollection<T> is read-only.
        /// </summary>
        /// <returns>true if the System.Collections.Generic.ICollection<T> is read-only; otherwise, false.</returns>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the System.Collections.Generic.ICollection<T>.
        /// </summary>
        /// <param name="item">The object to remove from the System.Collections.Generic.ICollection<T>.</param>
        /// <returns>true if item was successfully removed from the System.Collections.Generi
        /// System.Collections.Generic.ICollection<T>. This method also returns false if
        /// item is not found in the original System.Collections.Generic.ICollection<T>.</returns>
        public bool Remove(T item)
        {
            ResolveProxies();
            return internalCollection.Remove(item);
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An System.Collections.Generic.IEnumerator<T> that can be used to iterate through the collection.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < this.internalCollection.Count; i++)
            {
                // The indexer runs up to three times for each slot, but the first call already
                // replaces a resolved proxy. Entities that report themselves invalid are hidden as
                // well as unresolved proxies.
                if (!this[i].IsProxy && this[i].IsValid())
                    yield return this[i];
            }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An System.Collections.Generic.IEnumerator that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region IConvertable Members

        /// <summary>
        /// Converts all entities of all entities in the list to the given unit system.
        /// </summary>
        /// <param name="toUnitSystem">The desired unit system, the entities shall be converted to.</param>
        public void Convert(Collections.UnitSystem toUnitSystem)
        {
            this.ForEach(e => e.Convert(toUnitSystem));
        }

        #endregion
    }
}
