// Stand-in for the WPF.SphinX utility library (not served here): only DTOCopy.CopyTo, which the
// client uses to copy its models to and from the web service's DTOs.
using System;

namespace WPF.SphinX.Utility.Helper
{
    public static class DTOCopy
    {
        /// <summary>
        /// A new T whose public writable properties take the values of the source's readable
        /// properties of the same name, where the types match or differ only by Nullable.
        /// </summary>
        public static T CopyTo<T>(this object source) where T : new()
        {
            var target = new T();
            foreach (var to in typeof(T).GetProperties())
            {
                var from = source.GetType().GetProperty(to.Name);
                if (from == null || !from.CanRead || !to.CanWrite || to.GetIndexParameters().Length > 0)
                    continue;
                var fromType = Nullable.GetUnderlyingType(from.PropertyType) ?? from.PropertyType;
                var toType = Nullable.GetUnderlyingType(to.PropertyType) ?? to.PropertyType;
                if (fromType != toType)
                    continue;
                var value = from.GetValue(source);
                if (value != null || !to.PropertyType.IsValueType || Nullable.GetUnderlyingType(to.PropertyType) != null)
                    to.SetValue(target, value);
            }
            return target;
        }
    }
}
