using System;
using System.Collections.Generic;

namespace zenraVio.Persistence
{
    /// <summary>
    /// Named values of an owner object; each value raises Updating (which may cancel the change)
    /// and Updated when it is set. Serializable with the owner (customer-product XML files).
    /// </summary>
    [Serializable]
    public class PropertyBag
    {
        private readonly object m_objOwner;
        // A Hashtable, not a Dictionary: a Dictionary's pairs are copied before the formatter sets
        // the Property references of this cycle (bag -> property -> bag), which then read null.
        private readonly System.Collections.Hashtable m_dicProperties = new System.Collections.Hashtable();

        [field: NonSerialized]
        public event UpdatingEventHandler Updating;

        [field: NonSerialized]
        public event UpdatedEventHandler Updated;

        public PropertyBag(object objOwner)
        {
            m_objOwner = objOwner;
        }

        public object Owner { get { return m_objOwner; } }

        /// <summary>
        /// The property of that name; it is created (with a null value) on first use.
        /// </summary>
        public Property this[string strName]
        {
            get
            {
                Property property = (Property)m_dicProperties[strName];
                if (property == null)
                {
                    property = new Property(strName, this);
                    m_dicProperties.Add(strName, property);
                }
                return property;
            }
        }

        public bool ContainsProperty(string strName)
        {
            return m_dicProperties.ContainsKey(strName);
        }

        internal bool OnUpdating(string strName, object objOldValue, object objNewValue)
        {
            UpdatingEventHandler handler = Updating;
            if (handler == null)
                return true;

            UpdatingEventArgs e = new UpdatingEventArgs(strName, objOldValue, objNewValue);
            handler(m_objOwner, e);
            return !e.Cancel;
        }

        internal void OnUpdated(string strName, object objOldValue, object objNewValue)
        {
            UpdatedEventHandler handler = Updated;
            if (handler != null)
                handler(m_objOwner, new UpdatedEventArgs(strName, objOldValue, objNewValue));
        }

        /// <summary>
        /// One named value of a PropertyBag.
        /// </summary>
        [Serializable]
        public class Property
        {
            private readonly string m_strName;
            private readonly PropertyBag m_Owner;
            private object m_objValue;

            internal Property(string strName, PropertyBag owner)
            {
                m_strName = strName;
                m_Owner = owner;
            }

            public string Name { get { return m_strName; } }

            public object Value
            {
                get { return m_objValue; }
                set
                {
                    object objOldValue = m_objValue;
                    if (!m_Owner.OnUpdating(m_strName, objOldValue, value))
                        return;

                    m_objValue = value;
                    m_Owner.OnUpdated(m_strName, objOldValue, value);
                }
            }
        }
    }
}
