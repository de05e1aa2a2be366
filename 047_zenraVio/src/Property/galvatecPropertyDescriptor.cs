using System;
using System.ComponentModel;

namespace zenraVio.Property
{
    /// <summary>
    /// The descriptor a galvatec property grid shows for a property: it hands every call to the
    /// property's own descriptor (whose attributes carry the translated texts).
    /// </summary>
    public class galvatecPropertyDescriptor : PropertyDescriptor
    {
        private readonly PropertyDescriptor m_BasePropertyDescriptor;

        /// <summary>
        /// The base constructor takes the name and attributes of the wrapped descriptor. Every
        /// override below forwards to m_BasePropertyDescriptor, so any change in what the grid
        /// shows must be made in one of them.
        /// </summary>
        public galvatecPropertyDescriptor(PropertyDescriptor basePropertyDescriptor) : base(basePropertyDescriptor)
        {
            m_BasePropertyDescriptor = basePropertyDescriptor;
        }

        public override bool CanResetValue(object component) { return m_BasePropertyDescriptor.CanResetValue(component); }

        public override Type ComponentType { get { return m_BasePropertyDescriptor.ComponentType; } }

        /// <summary>
        /// DisplayName, Description and Category come from the wrapped descriptor, so the grid
        /// shows the texts its attributes carry.
        /// </summary>
        public override string DisplayName { get { return m_BasePropertyDescriptor.DisplayName; } }

        public override string Description { get { return m_BasePropertyDescriptor.Description; } }

        public override string Category { get { return m_BasePropertyDescriptor.Category; } }

        public override object GetValue(object component) { return m_BasePropertyDescriptor.GetValue(component); }

        public override bool IsReadOnly { get { return m_BasePropertyDescriptor.IsReadOnly; } }

        public override string Name { get { return m_BasePropertyDescriptor.Name; } }

        public override Type PropertyType { get { return m_BasePropertyDescriptor.PropertyType; } }

        public override void ResetValue(object component) { m_BasePropertyDescriptor.ResetValue(component); }

        public override bool ShouldSerializeValue(object component) { return m_BasePropertyDescriptor.ShouldSerializeValue(component); }

        public override void SetValue(object component, object value) { m_BasePropertyDescriptor.SetValue(component, value); }
    }
}
