/*
 * Turns the rows of a DataTable into models: each public settable property takes the value of the
 * column of the same name, converted to the property's type; a missing column or a DBNull leaves
 * the property as the model's constructor set it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Transfer
{
    public static class transfers
    {
        public static List<T> fromdatatabletomodellist<T>(DataTable dt) where T : new()
        {
            List<T> list = new List<T>();
            foreach (DataRow row in dt.Rows)
            {
                T model = new T();
                foreach (PropertyInfo property in typeof(T).GetProperties())
                {
                    if (!property.CanWrite || !dt.Columns.Contains(property.Name) || row[property.Name] == DBNull.Value) continue;
                    // An int? property takes an int, and an enum property a member name or number.
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    object value = type.IsEnum ? Enum.Parse(type, row[property.Name].ToString()) : Convert.ChangeType(row[property.Name], type);
                    property.SetValue(model, value, null);
                }
                list.Add(model);
            }
            return list;
        }
    }
}
