// Stand-in for Paint.NET's property system: the values an effect declares, each refusing what its dialog would never let through.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PaintDotNet.PropertySystem
{
    public abstract class Property
    {
        private object value;

        protected Property(object name)
        {
            Name = name.ToString();
        }

        public string Name { get; private set; }

        public object Value
        {
            get { return value; }
            set
            {
                if (!IsValid(value))
                {
                    throw new ArgumentOutOfRangeException(Name, value, "not a value that " + Name + " takes");
                }
                this.value = value;
            }
        }

        protected abstract bool IsValid(object value);
    }

    public class StringProperty : Property
    {
        private int maxLength;

        public StringProperty(object name, string defaultValue, int maxLength)
            : base(name)
        {
            this.maxLength = maxLength;
            Value = defaultValue;
        }

        protected override bool IsValid(object value)
        {
            return ((string)value).Length <= maxLength;
        }
    }

    public class ScalarProperty<T> : Property where T : IComparable<T>
    {
        private T minValue;
        private T maxValue;

        public ScalarProperty(object name, T defaultValue, T minValue, T maxValue)
            : base(name)
        {
            this.minValue = minValue;
            this.maxValue = maxValue;
            Value = defaultValue;
        }

        protected override bool IsValid(object value)
        {
            return ((T)value).CompareTo(minValue) >= 0 && ((T)value).CompareTo(maxValue) <= 0;
        }
    }

    public class Int32Property : ScalarProperty<int>
    {
        public Int32Property(object name, int defaultValue, int minValue, int maxValue)
            : base(name, defaultValue, minValue, maxValue)
        {
        }
    }

    public class DoubleProperty : ScalarProperty<double>
    {
        public DoubleProperty(object name, double defaultValue, double minValue, double maxValue)
            : base(name, defaultValue, minValue, maxValue)
        {
        }
    }

    public class BooleanProperty : Property
    {
        public BooleanProperty(object name, bool defaultValue)
            : base(name)
        {
            Value = defaultValue;
        }

        protected override bool IsValid(object value)
        {
            return value is bool;
        }
    }

    public class DoubleVectorProperty : Property
    {
        private Pair<double, double> minValue;
        private Pair<double, double> maxValue;

        public DoubleVectorProperty(object name, Pair<double, double> defaultValue, Pair<double, double> minValue, Pair<double, double> maxValue)
            : base(name)
        {
            this.minValue = minValue;
            this.maxValue = maxValue;
            Value = defaultValue;
        }

        protected override bool IsValid(object value)
        {
            Pair<double, double> pair = (Pair<double, double>)value;
            return pair.First >= minValue.First && pair.First <= maxValue.First && pair.Second >= minValue.Second && pair.Second <= maxValue.Second;
        }
    }

    public class StaticListChoiceProperty : Property
    {
        /// <summary>
        /// readOnly is ignored here; in Paint.NET it makes the property read-only.
        /// </summary>
        public StaticListChoiceProperty(object name, object[] valueChoices, int defaultChoiceIndex, bool readOnly)
            : base(name)
        {
            ValueChoices = valueChoices;
            Value = valueChoices[defaultChoiceIndex];
        }

        public object[] ValueChoices { get; private set; }

        protected override bool IsValid(object value)
        {
            return Array.IndexOf(ValueChoices, value) >= 0;
        }
    }

    public class PropertyCollection : KeyedCollection<string, Property>
    {
        public PropertyCollection(IEnumerable<Property> props)
        {
            foreach (Property property in props)
            {
                Add(property);
            }
        }

        protected override string GetKeyForItem(Property item)
        {
            return item.Name;
        }
    }
}
