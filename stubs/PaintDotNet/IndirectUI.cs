// Stand-in for Paint.NET's dialog description: what a plug-in sets on each property's control, kept for the host to read.
using System.Collections.Generic;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// Holds only the names this plug-in uses; Paint.NET's enum has more, such as DecimalPlaces and
    /// ShowResetButton.
    /// </summary>
    public enum ControlInfoPropertyNames
    {
        DisplayName,
        Description,
        SliderSmallChange,
        SliderLargeChange,
        UpDownIncrement,
        SliderSmallChangeX,
        SliderLargeChangeX,
        UpDownIncrementX,
        SliderSmallChangeY,
        SliderLargeChangeY,
        UpDownIncrementY,
        StaticImageUnderlay
    }

    public class ControlInfo
    {
        private Dictionary<string, PropertyControlInfo> controls = new Dictionary<string, PropertyControlInfo>();

        public ControlInfo(PropertyCollection props)
        {
            foreach (Property property in props)
            {
                controls[property.Name] = new PropertyControlInfo();
                SetPropertyControlValue(property.Name, ControlInfoPropertyNames.DisplayName, property.Name);
            }
        }

        public PropertyControlInfo FindControlForPropertyName(object propertyName)
        {
            return controls[propertyName.ToString()];
        }

        public void SetPropertyControlValue(object propertyName, ControlInfoPropertyNames name, object value)
        {
            FindControlForPropertyName(propertyName).ControlValues[name] = value;
        }
    }

    public class PropertyControlInfo
    {
        public PropertyControlInfo()
        {
            ControlValues = new Dictionary<ControlInfoPropertyNames, object>();
            ValueDisplayNames = new Dictionary<object, string>();
        }

        public Dictionary<ControlInfoPropertyNames, object> ControlValues { get; private set; }
        public Dictionary<object, string> ValueDisplayNames { get; private set; }

        public void SetValueDisplayName(object value, string displayName)
        {
            ValueDisplayNames[value] = displayName;
        }
    }
}
