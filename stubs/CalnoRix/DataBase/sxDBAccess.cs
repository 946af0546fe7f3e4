// Stand-in for CalnoRix.DataBase.sxDBAccess (the maker's database access class), written from its callers:
// stored procedures, text batches, output values and one transaction at a time over System.Data.SqlClient.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace CalnoRix.DataBase
{
    public enum eDBType
    {
        SQLServer
    }

    public enum eDBFieldType
    {
        Byte,
        String,
        Int,
        Boolean,
        DateTime
    }

    /// <summary>
    /// Each call opens its own connection, except between BeginTransaction and CommitTransaction: then every call
    /// runs on the one connection inside the transaction (so a symmetric key opened by one batch is seen by the next).
    /// </summary>
    public class sxDBAccess : IDisposable
    {
        #region Fields
        private string _sConnectionString;
        private SqlConnection _oTransConnection;
        private SqlTransaction _oTransaction;
        #endregion

        #region Constructors
        public sxDBAccess(string sConnectionString, eDBType eType)
        {
            _sConnectionString = sConnectionString;
        }
        #endregion

        #region Parameters
        public static DbParameter CreateParam(eDBType eType, string sName, eDBFieldType eFieldType, int iSize, ParameterDirection eDirection, object oValue)
        {
            SqlParameter oParam = (SqlParameter)CreateParam(eType, sName, eFieldType, eDirection, oValue);
            // Strings longer than 4000 characters are sent as nvarchar(max).
            oParam.Size = (eFieldType == eDBFieldType.String && iSize > 4000) ? -1 : iSize;
            return oParam;
        }

        public static DbParameter CreateParam(eDBType eType, string sName, eDBFieldType eFieldType, ParameterDirection eDirection, object oValue)
        {
            if (eType != eDBType.SQLServer)
            {
                throw new NotSupportedException("Database type " + eType + " is not supported.");
            }
            var oParam = new SqlParameter();
            oParam.ParameterName = sName;
            oParam.SqlDbType = GetSqlDbType(eFieldType);
            oParam.Direction = eDirection;
            oParam.Value = oValue ?? DBNull.Value;
            return oParam;
        }

        private static SqlDbType GetSqlDbType(eDBFieldType eFieldType)
        {
            switch (eFieldType)
            {
                case eDBFieldType.Byte: return SqlDbType.TinyInt;
                case eDBFieldType.String: return SqlDbType.NVarChar;
                case eDBFieldType.Int: return SqlDbType.Int;
                case eDBFieldType.Boolean: return SqlDbType.Bit;
                case eDBFieldType.DateTime: return SqlDbType.DateTime;
                default: throw new NotSupportedException("Field type " + eFieldType + " is not supported.");
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// A database exists when a connection naming it opens.
        /// </summary>
        public bool IsExists(string sDBName)
        {
            try
            {
                var oBuilder = new SqlConnectionStringBuilder(_sConnectionString);
                oBuilder.InitialCatalog = sDBName;
                oBuilder.Pooling = false;
                using (var oConnection = new SqlConnection(oBuilder.ConnectionString))
                {
                    oConnection.Open();
                    return true;
                }
            }
            catch (SqlException)
            {
                return false;
            }
        }

        public bool TestConnection()
        {
            try
            {
                using (var oConnection = new SqlConnection(_sConnectionString))
                {
                    oConnection.Open();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public DataSet GetDataSet(string sSPName, List<DbParameter> lParams, CommandType eCmdType)
        {
            return Run(sSPName, eCmdType, lParams, oCommand =>
            {
                var ds = new DataSet();
                using (var oAdapter = new SqlDataAdapter(oCommand))
                {
                    oAdapter.Fill(ds);
                }
                return ds;
            });
        }

        public int ExecSPNonQuery(string sSPName, List<DbParameter> lParams)
        {
            return Run(sSPName, CommandType.StoredProcedure, lParams, oCommand => oCommand.ExecuteNonQuery());
        }

        /// <summary>
        /// Runs the procedure with oRetParam added to its parameters and returns that parameter's value afterwards.
        /// </summary>
        public object ExecSPNonQuery(string sSPName, List<DbParameter> lParams, DbParameter oRetParam)
        {
            return Run(sSPName, CommandType.StoredProcedure, WithParam(lParams, oRetParam), oCommand =>
            {
                oCommand.ExecuteNonQuery();
                return oRetParam == null ? null : oRetParam.Value;
            });
        }

        public object GetRetValFromSP(string sSPName, List<DbParameter> lParams, DbParameter oRetParam)
        {
            return ExecSPNonQuery(sSPName, lParams, oRetParam);
        }

        public int ExecTextCommand(string sSqlText)
        {
            return Run(sSqlText, CommandType.Text, null, oCommand => oCommand.ExecuteNonQuery());
        }

        public void BeginTransaction()
        {
            if (_oTransaction != null)
            {
                throw new InvalidOperationException("A transaction is already open.");
            }
            _oTransConnection = new SqlConnection(_sConnectionString);
            _oTransConnection.Open();
            _oTransaction = _oTransConnection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            if (_oTransaction == null)
            {
                throw new InvalidOperationException("No transaction is open.");
            }
            try
            {
                _oTransaction.Commit();
            }
            finally
            {
                CloseTransaction();
            }
        }

        /// <summary>
        /// A transaction that was not committed is rolled back.
        /// </summary>
        public void Dispose()
        {
            if (_oTransaction != null)
            {
                try { _oTransaction.Rollback(); }
                catch (Exception) { }
            }
            CloseTransaction();
        }

        private void CloseTransaction()
        {
            if (_oTransaction != null) _oTransaction.Dispose();
            if (_oTransConnection != null) _oTransConnection.Dispose();
            _oTransaction = null;
            _oTransConnection = null;
        }

        private static List<DbParameter> WithParam(List<DbParameter> lParams, DbParameter oParam)
        {
            var lAll = new List<DbParameter>();
            if (lParams != null) lAll.AddRange(lParams);
            if (oParam != null && !lAll.Contains(oParam)) lAll.Add(oParam);
            return lAll;
        }

        /// <summary>
        /// Builds the command on the transaction's connection or a new one. The parameters are taken out of the command
        /// afterwards, so the same parameter objects can be passed again and still hold their output values.
        /// </summary>
        private TResult Run<TResult>(string sText, CommandType eCmdType, List<DbParameter> lParams, Func<SqlCommand, TResult> fnExecute)
        {
            SqlConnection oConnection = _oTransConnection ?? new SqlConnection(_sConnectionString);
            try
            {
                if (oConnection.State != ConnectionState.Open) oConnection.Open();
                using (var oCommand = new SqlCommand(sText, oConnection, _oTransaction))
                {
                    oCommand.CommandType = eCmdType;
                    if (lParams != null)
                    {
                        foreach (DbParameter oParam in lParams) oCommand.Parameters.Add(oParam);
                    }
                    try
                    {
                        return fnExecute(oCommand);
                    }
                    finally
                    {
                        oCommand.Parameters.Clear();
                    }
                }
            }
            finally
            {
                if (oConnection != _oTransConnection) oConnection.Dispose();
            }
        }
        #endregion
    }
}
