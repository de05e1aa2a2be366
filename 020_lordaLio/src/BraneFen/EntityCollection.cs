using lordaLio.Collections;
using NLog;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents a collection of entities.
    /// </summary>
    /// <typeparam name="T">A type that inherits from Entity.</typeparam>
    public class EntityCollection<T> : IConvertable, IList<T> where T : Entity
    {
        /// <summary>
        /// Holds the actual collection of entities.
        /// </summary>
        HandledObjectCollection<T> internalCollection = new HandledObjectCollection<T>();
        /// <summary>
        /// Holds the proxy objects that need to be resolved once the collection is accessed.
        /// Should only be used internally, so lazy loading on demand is taking place.
        /// </summary>
        Dictionary<string, T> proxyItems = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);

        private static readonly Logger logger = LogManager.GetLogger("lordaLio.BraneFen.EntityCollection");

        /// <summary>
        /// Creates a new instance of the EntityCollection class.
        /// </summary>
        public EntityCollection()
        {
        }

        /// <summary>
        /// Creates a new instance of the EntityCollection class.
        /// </summary>
        /// <param name="entities">An enumeration of entities.</param>
        public EntityCollection(IEnumerable<T> entities)
        {
            // Entities passed here go straight into the inner collection, so duplicates are not
            // checked and proxies are never registered for bulk resolution; they are resolved only
            // when read through the indexer.
            foreach (T entity in entities)
            {
                internalCollection.Add(entity);
            }
        }

        /// <summary>
        /// Enumerates all entities of the given type that are not proxies.
        /// </summary>
        /// <typeparam name="TEntity">A type that inherits from Entity.</typeparam>
        /// <returns>An enumeration of entities.</returns>
        internal IEnumerable<TEntity> GetLocalEntities<TEntity>() where TEntity : T
        {
            Type entityType = typeof(TEntity);
            using (IEnumerator<T> entities = this.GetEnumerator())
            {
                while (entities.MoveNext())
                {
                    T entity = entities.Current;
                    // Proxies are skipped, and since the enumerator has already tried to resolve
                    // each one, any entry still a proxy here is one whose owner could not supply
                    // the real entity.
                    if (entityType.IsAssignableFrom(entity.GetType()) && !entity.IsProxy) yield return (TEntity)entity;
                }
            }
        }

        internal HsbMap ToHandleMap()
        {
            // Each handle path goes in under the same key, so the map carries a list of handles in
            // collection order, with proxies included.
            HsbMap map = new HsbMap(@"Handle[]");
            foreach (var item in this.internalCollection)
            {
                map.Add("Han", item.Handle.HandlePath);
            }
            return map;
        }

        /// <summary>
        /// Enumerates all entities of the given type. All nested BlockReferences are opened to find entities of the given type.
        /// </summary>
        /// <typeparam name="TEntity">A type that inherits from Entity.</typeparam>
        /// <returns>An enumeration of entities.</returns>
        public IEnumerable<TEntity> GetEntities<TEntity>() where TEntity : T
        {
            Type entityType = typeof(TEntity);
            using(IEnumerator<T> entities = this.GetEnumerator())
            {
                while (entities.MoveNext())
                {
                    T entity = entities.Current;
                    // A block reference is opened and only its contents are yielded, so the
                    // reference itself never appears in the result, even when TEntity would match
                    // it.
                    if (entity is BlockReference)
                    {
                        BlockReference reference = entity as BlockReference;
                        foreach (TEntity blockEntity in reference.GetEntities<TEntity>())
                        {
                            yield return blockEntity;
                        }
                    }
                    else if (entityType.IsAssignableFrom(entity.GetType()) && !entity.IsProxy)
                        yield return (TEntity)entity;
                }
            }
        }

        /// <summary>
        /// Determines whether a element with the specified handle is in the collection.
        /// </summary>
        /// <param name="handle">Handle to the element that should be contained.</param>
        /// <returns>true if the element is contained in the System.Collections.ObjectModel.KeyedCollection<TKey,TItem>; otherwise, false.</returns>
        public bool Contains(Handle handle)
        {
            // Checks the stored handle directly, without resolving proxies, so a proxy still
            // counts as present under its handle.
            return this.internalCollection.Contains(handle);
        }

        /// <summary>
        /// Removes the element with the specified handle from the collection.
        /// </summary>
        /// <param name="handle">The handle of the element to remove.</param>
        /// <returns>true if the element is successfully removed; otherwise, false. This method also returns false if item was not found in the original System.Collections.ObjectModel.KeyedCollection<TKey,TItem>.</returns>
        public bool Remove(Handle handle)
        {
            proxyItems.Remove(handle.HandlePath);
            return internalCollection.Remove(handle);
        }

        /// <summary>
        /// Returns the entity with the specified handle.
        /// </summary>
        /// <param name="handle">The desired handle of the entity.</param>
        /// <returns>The entity with the specified handle.</returns>
        public T this[Handle handle]
        {
            get { return this.internalCollection[handle]; }
        }

        /// <summary>
        /// Executes the desired operation for all entities in the collection.
        /// </summary>
        /// <param name="action">The operation to execute.</param>
        public void ForEach(Action<T> action)
        {
            // Runs through the enumerator, so proxies are resolved on the way and entities that
            // stay proxies are never passed to the action.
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
            // Goes through Add item by item so every element gets the duplicate check and proxy
            // registration.
            foreach (T entity in collection)
            {
                this.Add(entity);
            }
        }

        /// <summary>
        /// Searches for the specified object and returns the zero-based index of the first occurrence within the entire System.Collections.Generic.List<T>.
        /// </summary>
        /// <param name="item">The object to locate in the System.Collections.Generic.List<T>. The value can be null for reference types.</param>
        /// <returns>The zero-based index of the first occurrence of item in the entire System.Collections.Generic.List<T>, if found; otherwise, –1.</returns>
        public int IndexOf(T item)
        {
            // Proxies must be swapped for their real entities first, or a resolved entity would
            // not be found at the index its proxy held.
            ResolveProxies();
            return internalCollection.IndexOf(item);
        }

        private void ResolveProxies()
        {
            if (this.proxyItems.Count == 0) return;

            // The values are copied first because resolving a proxy replaces entries in the
            // collection while the dictionary is being read.
            foreach (T entity in this.proxyItems.Values.ToList())
            {
                ResolveProxy(entity);
            }
            // The pending set is emptied even for proxies that failed to resolve, so later calls
            // do not try them again; the indexer still retries each on read.
            this.proxyItems.Clear();
        }

        /// <summary>
        /// Inserts an item to the list at the specified index.
        /// </summary>      
        /// <param name="item">The object to locate in the System.Collections.Generic.List<T>. The value can be null for reference types.</param>
        public void Insert(int index, T item)
        {
            // A duplicate is refused silently, with only a trace entry. The handle lookup catches
            // a different instance that has the same handle.
            if (this.internalCollection[item.Handle] != null || internalCollection.Contains(item))
            {
                logger.Trace("Duplicate entity '{0}'", item.Handle);
                return;
            }
            internalCollection.Insert(index, item);

            // Only proxies are tracked, keyed by handle path with case ignored. The duplicate
            // check above keeps Add from throwing on a repeated key.
            if (item.IsProxy)
                this.proxyItems.Add(item.Handle.HandlePath, item);
        }

        /// <summary>
        /// Removes the element at the specified index of the System.Collections.Generic.List<T> .
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public void RemoveAt(int index)
        {
            T removedItem = internalCollection[index];
            internalCollection.RemoveAt(index);
            proxyItems.Remove(removedItem.Handle.HandlePath);
        }

        private bool ResolveProxy(T proxyEntityToResolve)
        {
            // Without an owner there is nothing to resolve against, so the proxy stays in place.
            if (proxyEntityToResolve.IsProxy && proxyEntityToResolve.Owner != null)
            {
                T entity = proxyEntityToResolve.Owner.ResolveEntity(proxyEntityToResolve.Handle) as T;
                // The index is looked up again because earlier replacements may have moved the
                // proxy out of the spot it was added at.
                var index = this.internalCollection.IndexOf(proxyEntityToResolve);
                if (entity != null && index >= 0)
                {
                    this.internalCollection[index] = entity;
                    return true;
                }
            }
            return false;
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
                // Resolution happens on read: the proxy in its slot is replaced for good, so later
                // reads return the real entity without asking the owner again.
                if (entity.IsProxy && entity.Owner != null)
                {
                    Entity resolvedEntity = entity.Owner.ResolveEntity(entity.Handle);
                    if (resolvedEntity != null)
                    {
                        this.internalCollection[index] = (T)resolvedEntity;
                    }
                    else
                    {
                        // On failure the proxy stays in its slot and is returned; the enumerator
                        // then leaves it out.
                        logger.Trace("Unable to resolve entity '{0}'", entity.Handle);
                    }
                }
                return this.internalCollection[index];
            }
            set
            {
                // Contains resolves every pending proxy first. An entity already present anywhere
                // is refused, even one that sits at this same index.
                if (this.Contains(value))
                {
                    logger.Trace("Duplicate entity '{0}'", value.Handle);
                    return;
                }
                this.internalCollection[index] = value;
            }
        }

        /// <summary>
        /// Adds an item to the System.Collections.Generic.ICollection<T>.
        /// </summary>
        /// <param name="item">The object to add to the System.Collections.Generic.ICollection<T>.</param>
        public void Add(T item)
        {
            // Handle and instance are both checked, so a second object with a known handle is
            // dropped without an error.
            if (this.internalCollection.Contains(item.Handle) || internalCollection.Contains(item))
            {
                logger.Trace("Duplicate entity '{0}'", item.Handle);
                return;
            }

            internalCollection.Add(item);

            if (item.IsProxy)
                this.proxyItems.Add(item.Handle.HandlePath, item);
        }

        /// <summary>
        /// Removes all items from the System.Collections.Generic.ICollection<T>.
        /// </summary>
        public void Clear()
        {
            internalCollection.Clear();
            // Both stores are cleared together so no pending proxy points at an entity that is
            // gone.
            proxyItems.Clear();
        }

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
            // Enumerating resolves proxies, and any that stay unresolved are left out, so fewer
            // items may be copied than are stored.
            this.ForEach((e) => { tempList.Add(e); }); //resolve proxies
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
                List<T> tempList = new List<T>();
                // This is the number of non-proxy entities after resolution, not the stored count.
                // It resolves proxies and runs in linear time on every call, and it can be smaller
                // than the index range the indexer accepts.
                this.ForEach((e) => { tempList.Add(e); }); //resolve proxies
                return tempList.Count;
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

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An System.Collections.Generic.IEnumerator<T> that can be used to iterate through the collection.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // The bound is read on every pass, so the loop follows changes made while enumerating.
            // Going through the indexer is what resolves each proxy.
            for (int i = 0; i < this.internalCollection.Count; i++)
            {
                T entity = this[i];
                if (!entity.IsProxy)
                    yield return entity;
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An System.Collections.Generic.IEnumerator that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Converts all entities of all entities in the collection to the given unit system.
        /// </summary>
        /// <param name="toUnitSystem">The desired unit system, the entities shall be converted to.</param>
        public void Convert(Collections.UnitSystem toUnitSystem)
        {
            this.ForEach(e => e.Convert(toUnitSystem));
        }
    }
}
