/*
 * Fills entity objects from DataTable rows by matching writable public properties to columns of
 * the same name. DataTableToList builds one entity per row and picks a conversion from the cell
 * value's runtime type. ConvertToEntity reads only the first row and always converts through
 * ToPropertyType. Both skip DBNull cells, which leaves those properties at whatever new T() set.
 * Properties without a matching column are ignored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;

namespace RalteTec.Common
{
    public static class DtConverToList
    {
        /// <summary>
        /// 将DataTable转换成对应实体的List
        /// </summary>
        public static List<T> DataTableToList<T>(this DataTable dt) where T : new()
        {
            // Capacity is preset to the row count; an empty table returns an empty list.
            var list = new List<T>(dt.Rows.Count);
            var props = typeof(T).GetProperties();
            var propName = "";
            foreach (DataRow row in dt.Rows)
            {
                //创建要存储的实体的实例
                T entity = new T();
                foreach (var property in props)
                {
                    propName = property.Name;
                    if (dt.Columns.Contains(propName) && property.CanWrite)
                    {
                        try
                        {
                            //返回对象row[propName],但类型为dataTable中对应行(转换为实体属性类型)
                            object objValue = row[propName];
                            // The branch is chosen from the cell value's type, not the property's.
                            // For string, decimal, byte, Int16, Int32 and Single cells the value
                            // keeps its own type, so the property must accept it or SetValue
                            // throws; for example, a string cell cannot fill an int property.
                            var type = objValue.GetType();
                            if (objValue != DBNull.Value) //说明dataTable对象不为空(数据行)
                            {
                                //找到实体中的属性
                                //如果为字符串，进行相应的转换
                                if (type == typeof(string))
                                {
                                    string converted = objValue.ToString();
                                    property.SetValue(entity, converted, null);
                                }
                                else if (type == typeof(decimal))
                                {
                                    var converted = Convert.ToDecimal(objValue, CultureInfo.InvariantCulture);
                                    property.SetValue(entity, converted, null);
                                }
                                else if (type == typeof(byte))
                                {
                                    var converted = Convert.ToByte(objValue, CultureInfo.InvariantCulture);
                                    property.SetValue(entity, converted, null);
                                }
                                else if (type == typeof(Int16))
                                {
                                    var converted = Int16.Parse(objValue.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture);
                                    property.SetValue(entity, converted, null);
                                }
                                else if (type == typeof(Int64))
                                {
                                    // Int64 values go through ToPropertyType, which converts them
                                    // to the property's type. A bigint column can therefore fill
                                    // an int? property: 5L becomes 5.
                                    var converted = ToPropertyType(objValue, property);
                                    property.SetValue(entity, converted, null);
                                }
                                else if (type == typeof(Int64))
                                {
                                    var converted = Convert.ToInt64(objValue, CultureInfo.InvariantCulture);
                                    property.SetValue(entity, converted, null);
                                }
                                else if (type == typeof(Int32))
                                {
                                    var converted = Convert.ToInt32(objValue, CultureInfo.InvariantCulture);
                                    property.SetValue(entity, converted, null);
                                }
                                else if (type == typeof(Int16))
                                {
                                    var converted = Convert.ToInt16(objValue, CultureInfo.InvariantCulture);
                                    property.SetValue(entity, converted, null);
                                }
                                else if (type == typeof(Single))
                                {
                                    var converted = Convert.ToSingle(objValue, CultureInfo.InvariantCulture);
                                    property.SetValue(entity, converted, null);
                                }
                                else if (type == typeof(double))
                                {
                                    // Double values are likewise converted to the property's type,
                                    // for example 2.0 into a decimal property becomes 2m.
                                    var converted = ToPropertyType(objValue, property);
                                    property.SetValue(entity, converted, null);
                                }
                                else
                                {
                                    // Other types, such as DateTime or bool, are changed to their
                                    // own type. The value reaches SetValue unchanged, so the
                                    // property must match it.
                                    var converted = Convert.ChangeType(objValue, type);
                                    property.SetValue(entity, converted, null);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Any conversion or assignment failure propagates and ends the whole
                            // call, with no partial list returned.
                            throw;
                        }
                    }
                }
                list.Add(entity);
            }
            return list;
        }

        /// <summary>
        /// 将DataTable转换成对应实体的Entity
        /// </summary>
        public static T ConvertToEntity<T>(this DataTable dt) where T : new()
        {
            T entity = new T();
            // Any exception, including the one from a null table, stops the filling early. The
            // entity is then returned with whichever properties were already set.
            try
            {
                if (dt.Rows.Count == 0)
                {
                    // With no rows the entity keeps only what its constructor set.
                    return entity;
                }
                Type entityType = entity.GetType();
                var props = entityType.GetProperties();
                foreach (var property in props)
                {
                    //该实体的属性名，且dataTable中对应列也有该列名
                    string propName = property.Name;
                    if (dt.Columns.Contains(propName) && property.CanWrite)
                    {
                        //返回对象row[propName],但类型为dataTable中对应行(转换为实体属性类型)
                        var objValue = dt.Rows[0][propName];
                        if (objValue != DBNull.Value) //说明dataTable对象不为空(数据行)
                        {
                            property.SetValue(entity, ToPropertyType(objValue, property), null); //找到实体中的属性
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return entity;
        }

        private static object ToPropertyType(object value, PropertyInfo property)
        {
            // Unwraps Nullable<T> so that ChangeType targets the underlying type, using the
            // invariant culture. A decimal 3.7 going into an int? property becomes 4, because the
            // conversion rounds.
            var target = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
