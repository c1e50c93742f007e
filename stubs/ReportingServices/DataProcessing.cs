// Stand-in for Microsoft.ReportingServices.DataProcessing (not served by any registry): the data
// processing extension interfaces that the report server calls on a data extension.
using System;
using System.Collections;
using Microsoft.ReportingServices.Interfaces;

namespace Microsoft.ReportingServices.DataProcessing
{
    public enum CommandType
    {
        Text = 1,
        StoredProcedure = 4,
        TableDirect = 512
    }

    [Flags]
    public enum CommandBehavior
    {
        Default = 0,
        SingleResult = 1,
        SchemaOnly = 2
    }

    public interface IDbConnection : IDisposable, IExtension
    {
        string ConnectionString { get; set; }
        int ConnectionTimeout { get; }
        IDbTransaction BeginTransaction();
        void Open();
        void Close();
        IDbCommand CreateCommand();
    }

    public interface IDbConnectionExtension : IDbConnection
    {
        string Impersonate { set; }
        string UserName { set; }
        string Password { set; }
        bool IntegratedSecurity { get; set; }
    }

    public interface IDbTransaction : IDisposable
    {
        void Commit();
        void Rollback();
    }

    public interface IDbCommand : IDisposable
    {
        string CommandText { get; set; }
        int CommandTimeout { get; set; }
        CommandType CommandType { get; set; }
        IDataParameterCollection Parameters { get; }
        IDbTransaction Transaction { get; set; }
        void Cancel();
        IDataParameter CreateParameter();
        IDataReader ExecuteReader(CommandBehavior behavior);
    }

    public interface IDataParameter
    {
        string ParameterName { get; set; }
        object Value { get; set; }
    }

    public interface IDataMultiValueParameter : IDataParameter
    {
        object[] Values { get; set; }
    }

    public interface IDataParameterCollection : IEnumerable
    {
        int Add(IDataParameter parameter);
    }

    public interface IDataReader : IDisposable
    {
        int FieldCount { get; }
        string GetName(int fieldIndex);
        Type GetFieldType(int fieldIndex);
        object GetValue(int fieldIndex);
        int GetOrdinal(string fieldName);
        bool Read();
    }

    public interface IDataReaderFieldProperties : IDataReader
    {
        int GetPropertyCount(int fieldIndex);
        string GetPropertyName(int fieldIndex, int propertyIndex);
        object GetPropertyValue(int fieldIndex, int propertyIndex);
    }
}
