using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;

namespace VELNOLOR.Helpers
{
    /// <summary>
    /// One enum value with the text a list shows for it.
    /// </summary>
    public class EnumListItem<T> where T : struct
    {
        public T Value { get; set; }
        public string DisplayValue { get; set; }

        public override string ToString() => DisplayValue;
    }

    /// <summary>
    /// Every value of the enum T once, in declaration order, shown by its [Description] text or
    /// else its name. Where several names share a value, the first declared one is shown.
    /// Bind with DisplayMemberPath="DisplayValue" and SelectedValuePath="Value".
    /// </summary>
    public class EnumListItemCollection<T> : ObservableCollection<EnumListItem<T>> where T : struct
    {
        public EnumListItemCollection()
        {
            var seen = new HashSet<T>();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var value = (T)field.GetValue(null);
                if (!seen.Add(value))
                {
                    continue;
                }

                var description = field.GetCustomAttribute<DescriptionAttribute>();
                Add(new EnumListItem<T> { Value = value, DisplayValue = description?.Description ?? field.Name });
            }
        }
    }
}
