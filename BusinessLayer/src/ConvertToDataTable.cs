/*
 * Turns arrays of objects into ADO.NET tables. ConvertToDatatable reflects over the array's
 * element type to make one column per public property, then adds one row per element.
 * ConvertToDataset instead serializes the array to XML and lets the DataSet infer its schema.
 */
using DataAccessLayer;
using System.Data;
using System.IO;
using System.Xml.Serialization;

namespace BusinessLayer
{
    public class ConvertToDataTable
    {
        public static DataTable ConvertToDatatable(object[] array)
        {
            // The element type comes from the array's runtime type, so a typed array passed as
            // object[] still yields that type's properties, not those of object.
            var properties = array.GetType().GetElementType().GetProperties();

            DataTable dt = CreateDataTable(properties);
            //fill the datatable
            if (array.Length != 0)
            {
                foreach (var item in array)
                {
                    FillData(properties, dt, item);
                }
            }

            return dt;
        }

        public static DataSet ConvertToDataset(object[] array)
        {
            DataSet ds = new DataSet();
            var serializer = new XmlSerializer(array.GetType());
            var sw = new StringWriter();
            serializer.Serialize(sw, array);
            var reader = new StringReader(sw.ToString());
            // ReadXml infers tables and columns from the serialized XML, so the result follows the
            // serializer's output rather than the property list.
            ds.ReadXml(reader);
            return ds;
        }

        //Create Table From Properties
        private static DataTable CreateDataTable(System.Reflection.PropertyInfo[] properties)
        {
            DataTable dt = new DataTable();
            DataColumn dc = null;

            foreach (var item in properties)
            {
                dc = new DataColumn();
                dc.ColumnName = item.Name;
                dt.Columns.Add(dc);
            }

            return dt;
        }

        //Fill data to table
        private static void FillData(System.Reflection.PropertyInfo[] properties, DataTable dt, object o)
        {
            DataRow dr = dt.NewRow();
            foreach (var item in properties)
            {
                dr[item.Name] = item.GetValue(o, null);
            }
            dt.Rows.Add(dr);
        }
    }
}
