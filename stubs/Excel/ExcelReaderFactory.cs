// Stands in for ExcelDataReader 2.x's `Excel` namespace (ExcelReaderFactory, IExcelDataReader with
// AsDataSet), handing on to ExcelDataReader 3.6.0, whose namespace and API differ.
using System;
using System.Data;
using System.IO;
using System.Text;

namespace Excel
{
    public interface IExcelDataReader : IDisposable
    {
        // Every sheet as a DataTable, every row of the sheet as a DataRow (the first row too),
        // cells as the reader gives them and DBNull where empty.
        DataSet AsDataSet();
    }

    public static class ExcelReaderFactory
    {
        // The package's reader settings ask for code page 1252, which .NET has only with this provider.
        static ExcelReaderFactory() { Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); }

        public static IExcelDataReader CreateOpenXmlReader(Stream fileStream) =>
            new OpenXmlReader(ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(fileStream));

        sealed class OpenXmlReader : IExcelDataReader
        {
            readonly ExcelDataReader.IExcelDataReader reader;

            public OpenXmlReader(ExcelDataReader.IExcelDataReader reader) { this.reader = reader; }

            public DataSet AsDataSet()
            {
                var set = new DataSet();
                do
                {
                    var table = new DataTable(reader.Name);
                    for (int i = 0; i < reader.FieldCount; i++)
                        table.Columns.Add("Column" + i, typeof(object));
                    while (reader.Read())
                    {
                        var row = table.NewRow();
                        for (int i = 0; i < reader.FieldCount; i++)
                            row[i] = reader.GetValue(i) ?? DBNull.Value;
                        table.Rows.Add(row);
                    }
                    set.Tables.Add(table);
                } while (reader.NextResult());
                return set;
            }

            public void Dispose() => reader.Dispose();
        }
    }
}
