// Stand-in for the maker's DG_EmbeddedWPFControls.JSValue (a value handed to the browser's
// JavaScript), which can't be had. Free of WPF so that it loads under Mono.
namespace DG_EmbeddedWPFControls
{
    public class JSValue
    {
        public enum ValueType
        {
            Undefined,
            String,
            Double,
            UInt,
            Int,
            Bool
        }

        private ValueType type;
        private object value;

        public ValueType GetValueType()
        {
            return type;
        }

        public void SetStringValue(string value)
        {
            Set(ValueType.String, value);
        }

        public void SetDoubleValue(double value)
        {
            Set(ValueType.Double, value);
        }

        public void SetUIntValue(uint value)
        {
            Set(ValueType.UInt, value);
        }

        public void SetIntValue(int value)
        {
            Set(ValueType.Int, value);
        }

        public void SetBoolValue(bool value)
        {
            Set(ValueType.Bool, value);
        }

        private void Set(ValueType type, object value)
        {
            this.type = type;
            this.value = value;
        }
    }
}
