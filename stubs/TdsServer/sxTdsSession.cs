// Stand-in for SQL Server (see sxTdsServer.cs): one client connection. PRELOGIN (no TLS), LOGIN7 (its
// database opens the MariaDB connection), SQL batches and RPC calls handed to MariaDB as they come, results
// and output parameters sent back as TDS tokens, Transaction Manager requests mapped to a MariaDB transaction
// on the same connection, and MariaDB errors sent back as TDS errors with MariaDB's number and message.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using MySqlConnector;

namespace DSM.Stubs.TdsServer
{
    public class sxTdsSession
    {
        #region Constants
        private const byte TOKEN_COLMETADATA = 0x81, TOKEN_ROW = 0xD1, TOKEN_NBCROW = 0xD2, TOKEN_ERROR = 0xAA, TOKEN_INFO = 0xAB;
        private const byte TOKEN_ENVCHANGE = 0xE3, TOKEN_LOGINACK = 0xAD, TOKEN_RETURNSTATUS = 0x79, TOKEN_RETURNVALUE = 0xAC;
        private const byte TOKEN_DONE = 0xFD, TOKEN_DONEPROC = 0xFE, TOKEN_DONEINPROC = 0xFF;
        private const ushort DONE_MORE = 0x01, DONE_ERROR = 0x02, DONE_COUNT = 0x10, DONE_ATTN = 0x20;
        private static readonly byte[] arrCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly byte[] arrPreloginReply = { 0x00, 0x00, 0x1A, 0x00, 0x06, 0x01, 0x00, 0x20, 0x00, 0x01, 0x02, 0x00, 0x21, 0x00, 0x01,
            0x03, 0x00, 0x22, 0x00, 0x00, 0x04, 0x00, 0x22, 0x00, 0x01, 0xFF, 0x0C, 0x00, 0x07, 0xD0, 0x00, 0x00, 0x02, 0x00, 0x00 };
        #endregion

        #region Fields
        private readonly TcpClient _oClient;
        private readonly NetworkStream _oStream;
        private readonly sxTdsSettings _oSettings;
        private MySqlConnection _oConnection;
        private MySqlTransaction _oTransaction;
        private long _lTransactionId;
        private int _iPacketSize = 4096;
        private string _sLoginDatabase = string.Empty;
        #endregion

        #region Constructor
        public sxTdsSession(TcpClient oClient, sxTdsSettings oSettings)
        {
            _oClient = oClient;
            _oStream = oClient.GetStream();
            _oSettings = oSettings;
        }
        #endregion

        #region Message loop
        public void Run()
        {
            try
            {
                byte bType;
                bool bReset;
                byte[] arrMessage;
                while ((arrMessage = ReadMessage(out bType, out bReset)) != null)
                {
                    if (bReset && _oTransaction != null)
                    {
                        _oTransaction.Rollback();
                        _oTransaction = null;
                    }
                    // A pooled connection is reset as SQL Server does: session state cleared, back to the login's
                    // database; a dropped login database fails the reset and ends the connection.
                    if (bReset && _oConnection != null)
                    {
                        _oConnection.ResetConnectionAsync().GetAwaiter().GetResult();
                        if (_sLoginDatabase.Length > 0) _oConnection.ChangeDatabase(_sLoginDatabase);
                    }
                    switch (bType)
                    {
                        // The same fixed bytes answer every PRELOGIN, whatever the client's own
                        // PRELOGIN asked for, where SQL Server builds its reply from the request.
                        case 0x12: Send(arrPreloginReply); break;
                        case 0x10: if (!Login(arrMessage)) return; break;
                        case 0x01: Send(Batch(arrMessage)); break;
                        case 0x03: Send(Rpc(arrMessage)); break;
                        case 0x0E: Send(TransactionRequest(arrMessage)); break;
                        // Nothing is cancelled here: each earlier request was answered in full
                        // before this message was read, whereas SQL Server stops a request still
                        // running before it acknowledges the attention.
                        case 0x06: Send(Reply(w => WriteDone(w, TOKEN_DONE, DONE_ATTN, 0, 0))); break;
                        default: sxTdsServer.Log("unsupported message type 0x" + bType.ToString("X2")); return;
                    }
                }
            }
            catch (Exception ex)
            {
                sxTdsServer.Log("connection ended: " + ex.Message);
            }
            finally
            {
                if (_oConnection != null) _oConnection.Dispose();
                _oClient.Close();
            }
        }

        private byte[] ReadMessage(out byte bType, out bool bReset)
        {
            MemoryStream oMessage = new MemoryStream();
            bType = 0;
            bReset = false;
            while (true)
            {
                byte[] arrHeader = ReadExact(8);
                if (arrHeader == null) return null;
                bType = arrHeader[0];
                bReset |= (arrHeader[1] & 0x08) != 0;
                byte[] arrBody = ReadExact(((arrHeader[2] << 8) | arrHeader[3]) - 8);
                if (arrBody == null) return null;
                oMessage.Write(arrBody, 0, arrBody.Length);
                if ((arrHeader[1] & 0x01) != 0) return oMessage.ToArray();
            }
        }

        private byte[] ReadExact(int iCount)
        {
            byte[] arrBuffer = new byte[iCount];
            int iRead = 0;
            while (iRead < iCount)
            {
                int n = _oStream.Read(arrBuffer, iRead, iCount - iRead);
                if (n <= 0) return null;
                iRead += n;
            }
            return arrBuffer;
        }

        /// <summary>Sends a reply (type 04) split into packets of the negotiated size.</summary>
        private void Send(byte[] arrData)
        {
            int iOffset = 0;
            byte bPacketId = 1;
            do
            {
                int iChunk = Math.Min(_iPacketSize - 8, arrData.Length - iOffset);
                bool bLast = iOffset + iChunk >= arrData.Length;
                // Bytes 4 and 5 put the same fixed session id in every reply header, where SQL
                // Server sends the session's own id.
                byte[] arrHeader = { 0x04, (byte)(bLast ? 1 : 0), (byte)((iChunk + 8) >> 8), (byte)((iChunk + 8) & 0xFF), 0x00, 0x33, bPacketId++, 0x00 };
                _oStream.Write(arrHeader, 0, 8);
                _oStream.Write(arrData, iOffset, iChunk);
                iOffset += iChunk;
            } while (iOffset < arrData.Length);
            _oStream.Flush();
        }

        private static byte[] Reply(Action<BinaryWriter> oWrite)
        {
            MemoryStream oStream = new MemoryStream();
            using (BinaryWriter w = new BinaryWriter(oStream))
            {
                oWrite(w);
                w.Flush();
                return oStream.ToArray();
            }
        }
        #endregion

        #region Login
        private bool Login(byte[] a)
        {
            // The user name and password in LOGIN7 are ignored and MariaDB is reached with the
            // configured account, so credentials never make a login fail here, unlike SQL Server,
            // which checks them.
            string sDatabase = Encoding.Unicode.GetString(a, BitConverter.ToUInt16(a, 68), BitConverter.ToUInt16(a, 70) * 2);
            int iPacketSize = BitConverter.ToInt32(a, 8);
            try
            {
                MySqlConnectionStringBuilder oBuilder = new MySqlConnectionStringBuilder();
                oBuilder.Server = _oSettings.sHost;
                oBuilder.Port = (uint)_oSettings.iPort;
                oBuilder.UserID = _oSettings.sUser;
                oBuilder.Password = _oSettings.sPassword;
                oBuilder.Database = sDatabase;
                oBuilder.Pooling = false;
                oBuilder.AllowUserVariables = true;
                oBuilder.GuidFormat = MySqlGuidFormat.None;
                oBuilder.ConvertZeroDateTime = true;
                _oConnection = new MySqlConnection(oBuilder.ConnectionString);
                _oConnection.Open();
                _sLoginDatabase = sDatabase;
            }
            catch (Exception ex)
            {
                sxTdsServer.Log("login to '" + sDatabase + "' failed: " + ex.Message);
                Send(Reply(w => { WriteError(w, TOKEN_ERROR, 18456, 1, 14, ex.Message); WriteDone(w, TOKEN_DONE, DONE_ERROR, 0, 0); }));
                return false;
            }
            if (iPacketSize >= 512 && iPacketSize <= 32767) _iPacketSize = iPacketSize;
            sxTdsServer.Log("login, database '" + sDatabase + "'");
            Send(Reply(w =>
            {
                // Collation, language, product name and version in this reply are fixed values,
                // not taken from MariaDB or from the client's request.
                WriteEnvChange(w, 1, sDatabase, "master");
                WriteError(w, TOKEN_INFO, 5701, 2, 0, "Changed database context to '" + sDatabase + "'.");
                w.Write(TOKEN_ENVCHANGE); w.Write((ushort)8); w.Write((byte)7); w.Write((byte)5); w.Write(arrCollation); w.Write((byte)0);
                WriteEnvChange(w, 2, "us_english", "");
                string sName = "Microsoft SQL Server";
                w.Write(TOKEN_LOGINACK); w.Write((ushort)(1 + 4 + 1 + sName.Length * 2 + 4));
                w.Write((byte)1); w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }); WriteBVarChar(w, sName); w.Write(new byte[] { 0x0C, 0x00, 0x07, 0xD0 });
                WriteEnvChange(w, 4, _iPacketSize.ToString(), "4096");
                WriteDone(w, TOKEN_DONE, 0, 0, 0);
            }));
            return true;
        }
        #endregion

        #region SQL batch
        private byte[] Batch(byte[] a)
        {
            // The first four bytes give the length of the ALL_HEADERS block, which is skipped
            // whole, so its transaction descriptor is ignored and the statement runs in this
            // connection's current transaction, if any.
            int iStart = BitConverter.ToInt32(a, 0);
            // The text reaches MariaDB unchanged, so it must be valid MariaDB SQL; no T-SQL is
            // translated.
            string sText = Encoding.Unicode.GetString(a, iStart, a.Length - iStart);
            sxTdsServer.Log("batch: " + Shorten(sText));
            return Reply(w =>
            {
                try
                {
                    using (MySqlCommand oCommand = NewCommand(sText, CommandType.Text))
                    {
                        int iAffected = ExecuteResults(w, oCommand, TOKEN_DONE);
                        WriteDone(w, TOKEN_DONE, iAffected >= 0 ? DONE_COUNT : (ushort)0, 0, Math.Max(iAffected, 0));
                    }
                }
                catch (Exception ex)
                {
                    WriteFailure(w, ex, TOKEN_DONE);
                }
            });
        }
        #endregion

        #region RPC
        /// <summary>A parameter of an RPC request: its name, output flag, TYPE_INFO as sent, and value.</summary>
        private class sxTdsParameter
        {
            public string sName { get; set; }
            public bool bOutput { get; set; }
            public sxTdsType oType { get; set; }
            public object oValue { get; set; }
        }

        private byte[] Rpc(byte[] a)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(a));
            r.BaseStream.Position = BitConverter.ToInt32(a, 0);
            string sProcedure = null;
            int iProcId = 0;
            List<sxTdsParameter> lstParameters = new List<sxTdsParameter>();
            Exception oReadError = null;
            try
            {
                ushort iNameLength = r.ReadUInt16();
                if (iNameLength == 0xFFFF) iProcId = r.ReadUInt16();
                else sProcedure = Encoding.Unicode.GetString(r.ReadBytes(iNameLength * 2));
                r.ReadUInt16();
                // Reading stops at a batch separator byte, so only the first request of a batched
                // RPC message runs, where SQL Server runs each one.
                while (r.BaseStream.Position < a.Length && a[r.BaseStream.Position] != 0x80 && a[r.BaseStream.Position] != 0xFF)
                {
                    sxTdsParameter oParameter = new sxTdsParameter();
                    oParameter.sName = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                    oParameter.bOutput = (r.ReadByte() & 0x01) != 0;
                    oParameter.oType = sxTdsType.Read(r);
                    oParameter.oValue = oParameter.oType.ReadValue(r);
                    lstParameters.Add(oParameter);
                }
            }
            catch (Exception ex)
            {
                oReadError = ex;
            }
            sxTdsServer.Log("rpc: " + (sProcedure ?? "#" + iProcId) + " (" + lstParameters.Count + " parameters)" + (iProcId == 10 && lstParameters.Count > 0 ? " " + Shorten(lstParameters[0].oValue as string) : ""));

            return Reply(w =>
            {
                try
                {
                    if (oReadError != null) throw oReadError;
                    MySqlCommand oCommand;
                    if (iProcId == 10)
                    {
                        // sp_executesql: @stmt, @params (declarations), then the values by name.
                        oCommand = NewCommand(Convert.ToString(lstParameters[0].oValue), CommandType.Text);
                        for (int i = 2; i < lstParameters.Count; i++)
                            oCommand.Parameters.AddWithValue(lstParameters[i].sName, lstParameters[i].oValue ?? DBNull.Value);
                    }
                    else if (iProcId != 0)
                    {
                        throw new NotSupportedException("The stand-in does not run system procedure id " + iProcId + ".");
                    }
                    else
                    {
                        oCommand = NewCommand(ProcedureName(sProcedure), CommandType.StoredProcedure);
                        foreach (sxTdsParameter oParameter in lstParameters)
                            oCommand.Parameters.AddWithValue(oParameter.sName.TrimStart('@'), oParameter.oValue ?? DBNull.Value);
                    }
                    using (oCommand)
                    {
                        int iAffected = ExecuteResults(w, oCommand, TOKEN_DONEINPROC);
                        WriteDone(w, TOKEN_DONEINPROC, (ushort)(DONE_MORE | (iAffected >= 0 ? DONE_COUNT : 0)), 0, Math.Max(iAffected, 0));
                        // The return status is always 0, where SQL Server sends the value the
                        // procedure returned.
                        w.Write(TOKEN_RETURNSTATUS); w.Write(0);
                        for (int i = 0; i < lstParameters.Count; i++)
                        {
                            sxTdsParameter oParameter = lstParameters[i];
                            if (!oParameter.bOutput) continue;
                            // For sp_executesql an output parameter goes back with the value the
                            // client sent, not one the statement set.
                            object oValue = iProcId == 10 ? oParameter.oValue : oCommand.Parameters[i].Value;
                            w.Write(TOKEN_RETURNVALUE); w.Write((ushort)i); WriteBVarChar(w, oParameter.sName);
                            w.Write((byte)1); w.Write(0); w.Write((ushort)0x0009);
                            w.Write(oParameter.oType.arrInfo);
                            oParameter.oType.WriteValue(w, oValue);
                        }
                        WriteDone(w, TOKEN_DONEPROC, 0, 0xE0, 0);
                    }
                }
                catch (Exception ex)
                {
                    WriteFailure(w, ex, TOKEN_DONEPROC);
                }
            });
        }

        /// <summary>Drops the brackets and the SQL Server schema "dbo" from a procedure name.</summary>
        private static string ProcedureName(string sName)
        {
            // For example "[dbo].[GetItems]" gives "GetItems" and "Shop.dbo.GetItems" gives
            // "Shop.GetItems", but "sales.GetItems" keeps "sales", which MariaDB reads as a
            // database, not as a schema the way SQL Server would.
            List<string> lstParts = new List<string>();
            foreach (string sPart in sName.Replace("[", "").Replace("]", "").Split('.'))
                if (sPart.Length > 0 && !sPart.Equals("dbo", StringComparison.OrdinalIgnoreCase)) lstParts.Add(sPart);
            return string.Join(".", lstParts);
        }
        #endregion

        #region Transactions
        private byte[] TransactionRequest(byte[] a)
        {
            int iStart = BitConverter.ToInt32(a, 0);
            // Only requests 5, 7 and 8 (begin, commit, rollback) are served; savepoints and the
            // other requests are refused, and any name or flag these requests carry is ignored.
            ushort iRequest = BitConverter.ToUInt16(a, iStart);
            sxTdsServer.Log("transaction request " + iRequest);
            return Reply(w =>
            {
                try
                {
                    byte[] arrId = BitConverter.GetBytes(_lTransactionId);
                    if (iRequest == 5)
                    {
                        IsolationLevel eLevel = IsolationLevel.Unspecified;
                        // Only levels 1 to 4 are mapped; any other byte, the snapshot level among
                        // them, leaves the level Unspecified.
                        switch (a[iStart + 2])
                        {
                            case 1: eLevel = IsolationLevel.ReadUncommitted; break;
                            case 2: eLevel = IsolationLevel.ReadCommitted; break;
                            case 3: eLevel = IsolationLevel.RepeatableRead; break;
                            case 4: eLevel = IsolationLevel.Serializable; break;
                        }
                        _oTransaction = _oConnection.BeginTransaction(eLevel);
                        arrId = BitConverter.GetBytes(++_lTransactionId);
                        w.Write(TOKEN_ENVCHANGE); w.Write((ushort)11); w.Write((byte)8); w.Write((byte)8); w.Write(arrId); w.Write((byte)0);
                    }
                    else if (iRequest == 7 || iRequest == 8)
                    {
                        if (_oTransaction == null) throw new InvalidOperationException("There is no open transaction.");
                        if (iRequest == 7) _oTransaction.Commit(); else _oTransaction.Rollback();
                        _oTransaction.Dispose();
                        _oTransaction = null;
                        w.Write(TOKEN_ENVCHANGE); w.Write((ushort)11); w.Write((byte)(iRequest == 7 ? 9 : 10)); w.Write((byte)0); w.Write((byte)8); w.Write(arrId);
                    }
                    else
                    {
                        throw new NotSupportedException("The stand-in does not handle transaction request " + iRequest + ".");
                    }
                    WriteDone(w, TOKEN_DONE, 0, 0, 0);
                }
                catch (Exception ex)
                {
                    WriteFailure(w, ex, TOKEN_DONE);
                }
            });
        }
        #endregion

        #region Results
        private MySqlCommand NewCommand(string sText, CommandType eType)
        {
            MySqlCommand oCommand = new MySqlCommand(sText, _oConnection, _oTransaction);
            oCommand.CommandType = eType;
            oCommand.CommandTimeout = 0;
            return oCommand;
        }

        /// <summary>
        /// Runs the command and writes every result set (COLMETADATA, rows, a done token with the row count).
        /// Returns the affected-row count, -1 when there is none.
        /// </summary>
        private static int ExecuteResults(BinaryWriter w, MySqlCommand oCommand, byte bDoneToken)
        {
            MySqlDataReader oReader = oCommand.ExecuteReader();
            using (oReader)
            {
                do
                {
                    if (oReader.FieldCount == 0) continue;
                    ReadOnlyCollection<DbColumn> lstColumns = oReader.GetColumnSchema();
                    sxTdsType[] arrTypes = new sxTdsType[lstColumns.Count];
                    w.Write(TOKEN_COLMETADATA); w.Write((ushort)lstColumns.Count);
                    for (int i = 0; i < lstColumns.Count; i++)
                    {
                        arrTypes[i] = sxTdsType.ForColumn(lstColumns[i]);
                        // Every column is marked nullable with user type 0, whatever MariaDB
                        // reports, where SQL Server sends each column's own flags.
                        w.Write(0); w.Write((ushort)0x0001);
                        w.Write(arrTypes[i].arrInfo);
                        string sName = lstColumns[i].ColumnName ?? "";
                        WriteBVarChar(w, sName.Length > 128 ? sName.Substring(0, 128) : sName);
                    }
                    long lRows = 0;
                    object[] arrValues = new object[lstColumns.Count];
                    while (oReader.Read())
                    {
                        oReader.GetValues(arrValues);
                        byte[] arrNulls = new byte[(arrValues.Length + 7) / 8];
                        bool bAnyNull = false;
                        for (int i = 0; i < arrValues.Length; i++)
                            if (arrValues[i] == null || arrValues[i] is DBNull) { arrNulls[i / 8] |= (byte)(1 << (i % 8)); bAnyNull = true; }
                        byte[] arrRow = Reply(rw =>
                        {
                            rw.Write(bAnyNull ? TOKEN_NBCROW : TOKEN_ROW);
                            if (bAnyNull) rw.Write(arrNulls);
                            for (int i = 0; i < arrValues.Length; i++)
                                if (!bAnyNull || (arrNulls[i / 8] & (1 << (i % 8))) == 0) arrTypes[i].WriteValue(rw, arrValues[i]);
                        });
                        w.Write(arrRow);
                        lRows++;
                    }
                    WriteDone(w, bDoneToken, DONE_MORE | DONE_COUNT, 0xC1, lRows);
                } while (oReader.NextResult());
            }
            return oReader.RecordsAffected;
        }

        private static void WriteFailure(BinaryWriter w, Exception ex, byte bDoneToken)
        {
            MySqlException oMyEx = ex as MySqlException;
            // A failure without a positive MariaDB number, such as one thrown by this stub, gets
            // 50000; class 16 and state 1 are always sent, unlike SQL Server, whose class and
            // state vary by error.
            int iNumber = oMyEx != null && oMyEx.Number > 0 ? oMyEx.Number : 50000;
            sxTdsServer.Log("error " + iNumber + ": " + ex.Message);
            WriteError(w, TOKEN_ERROR, iNumber, 1, 16, ex.Message);
            WriteDone(w, bDoneToken, DONE_ERROR, bDoneToken == TOKEN_DONEPROC ? (ushort)0xE0 : (ushort)0, 0);
        }
        #endregion

        #region Token writers
        private static void WriteBVarChar(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        private static void WriteEnvChange(BinaryWriter w, byte bType, string sNew, string sOld)
        {
            w.Write(TOKEN_ENVCHANGE); w.Write((ushort)(3 + 2 * (sNew.Length + sOld.Length)));
            w.Write(bType); WriteBVarChar(w, sNew); WriteBVarChar(w, sOld);
        }

        /// <summary>ERROR (AA) or INFO (AB) token.</summary>
        private static void WriteError(BinaryWriter w, byte bToken, int iNumber, byte bState, byte bClass, string sMessage)
        {
            if (sMessage.Length > 4000) sMessage = sMessage.Substring(0, 4000);
            string sServer = "TdsServer";
            w.Write(bToken); w.Write((ushort)(4 + 1 + 1 + 2 + 2 * sMessage.Length + 1 + 2 * sServer.Length + 1 + 4));
            w.Write(iNumber); w.Write(bState); w.Write(bClass);
            w.Write((ushort)sMessage.Length); w.Write(Encoding.Unicode.GetBytes(sMessage));
            WriteBVarChar(w, sServer); WriteBVarChar(w, "");
            w.Write(1);
        }

        private static void WriteDone(BinaryWriter w, byte bToken, ushort iStatus, ushort iCurCmd, long lCount)
        {
            w.Write(bToken); w.Write(iStatus); w.Write(iCurCmd); w.Write(lCount);
        }

        private static string Shorten(string s)
        {
            s = (s ?? "").Replace("\r", " ").Replace("\n", " ");
            return s.Length > 200 ? s.Substring(0, 200) + "..." : s;
        }
        #endregion
    }

    /// <summary>A TDS TYPE_INFO (as sent, in arrInfo) and how values of that type are read and written.</summary>
    public class sxTdsType
    {
        #region Fields
        private static readonly DateTime dtBase = new DateTime(1900, 1, 1);
        private static readonly Encoding oLatin1 = Encoding.Latin1;
        #endregion

        #region Properties
        public byte bType { get; private set; }
        public int iLength { get; private set; }
        public byte bScale { get; private set; }
        public byte[] arrInfo { get; private set; }
        private bool bPlp { get { return iLength == 0xFFFF && (bType == 0xE7 || bType == 0xA7 || bType == 0xA5); } }
        #endregion

        #region Creation
        /// <summary>Reads a TYPE_INFO from an RPC parameter.</summary>
        public static sxTdsType Read(BinaryReader r)
        {
            long lStart = r.BaseStream.Position;
            sxTdsType oType = new sxTdsType();
            oType.bType = r.ReadByte();
            switch (oType.bType)
            {
                case 0xE7: case 0xA7: oType.iLength = r.ReadUInt16(); r.ReadBytes(5); break;
                case 0xA5: case 0xAD: oType.iLength = r.ReadUInt16(); break;
                case 0x26: case 0x68: case 0x6F: case 0x6D: case 0x24: oType.iLength = r.ReadByte(); break;
                case 0x6A: case 0x6C: oType.iLength = r.ReadByte(); r.ReadByte(); oType.bScale = r.ReadByte(); break;
                default: throw new NotSupportedException("The stand-in does not handle parameters of TDS type 0x" + oType.bType.ToString("X2") + ".");
            }
            long lEnd = r.BaseStream.Position;
            r.BaseStream.Position = lStart;
            oType.arrInfo = r.ReadBytes((int)(lEnd - lStart));
            return oType;
        }

        /// <summary>The TDS type a MariaDB result column is sent as.</summary>
        public static sxTdsType ForColumn(DbColumn oColumn)
        {
            // Column types are narrowed: every integer goes as a 1, 2, 4 or 8 byte INTN, float and
            // double both as an 8-byte float, both date types as DATETIMEN, and anything unlisted,
            // times and text among them, as NVARCHAR with a fixed collation, so the client never
            // sees the declared type SQL Server would send.
            Type t = oColumn.DataType;
            if (t == typeof(bool)) return Make(0x68, 1, 0x68, 1);
            if (t == typeof(byte) || t == typeof(sbyte)) return Make(0x26, 1, 0x26, 1);
            if (t == typeof(short)) return Make(0x26, 2, 0x26, 2);
            if (t == typeof(ushort) || t == typeof(int)) return Make(0x26, 4, 0x26, 4);
            if (t == typeof(uint) || t == typeof(long) || t == typeof(ulong)) return Make(0x26, 8, 0x26, 8);
            if (t == typeof(float) || t == typeof(double)) return Make(0x6D, 8, 0x6D, 8);
            if (t == typeof(DateTime) || t == typeof(DateTimeOffset)) return Make(0x6F, 8, 0x6F, 8);
            if (t == typeof(byte[])) return Make(0xA5, 0xFFFF, 0xA5, 0xFF, 0xFF);
            if (t == typeof(decimal))
            {
                // Precision is always 38 and the scale is capped at 28, the most a .NET decimal
                // holds, where SQL Server sends the column's own precision and allows scales up to
                // 38.
                sxTdsType oDecimal = Make(0x6A, 0x11, 0x6A, 0x11, 38, (byte)Math.Min(oColumn.NumericScale ?? 0, 28));
                oDecimal.bScale = oDecimal.arrInfo[3];
                return oDecimal;
            }
            int iSize = oColumn.ColumnSize ?? 0;
            if (iSize <= 0 || iSize > 4000) iSize = 0xFFFF;
            int iBytes = iSize == 0xFFFF ? 0xFFFF : iSize * 2;
            return Make(0xE7, iSize, 0xE7, (byte)(iBytes & 0xFF), (byte)(iBytes >> 8), 0x09, 0x04, 0xD0, 0x00, 0x34);
        }

        private static sxTdsType Make(byte bType, int iLength, params byte[] arrInfo)
        {
            sxTdsType oType = new sxTdsType();
            oType.bType = bType;
            oType.iLength = iLength;
            oType.arrInfo = arrInfo;
            return oType;
        }
        #endregion

        #region Values
        public object ReadValue(BinaryReader r)
        {
            if (bPlp)
            {
                if (r.ReadUInt64() == ulong.MaxValue) return null;
                MemoryStream oData = new MemoryStream();
                for (uint n = r.ReadUInt32(); n != 0; n = r.ReadUInt32()) oData.Write(r.ReadBytes((int)n), 0, (int)n);
                return Decode(oData.ToArray());
            }
            if (bType == 0xE7 || bType == 0xA7 || bType == 0xA5 || bType == 0xAD)
            {
                ushort n = r.ReadUInt16();
                return n == 0xFFFF ? null : Decode(r.ReadBytes(n));
            }
            byte bLength = r.ReadByte();
            if (bLength == 0) return null;
            byte[] a = r.ReadBytes(bLength);
            switch (bType)
            {
                case 0x26:
                    if (bLength == 1) return a[0];
                    if (bLength == 2) return BitConverter.ToInt16(a, 0);
                    if (bLength == 4) return BitConverter.ToInt32(a, 0);
                    return BitConverter.ToInt64(a, 0);
                case 0x68: return a[0] != 0;
                case 0x6D: return bLength == 4 ? (object)BitConverter.ToSingle(a, 0) : BitConverter.ToDouble(a, 0);
                case 0x24: return new Guid(a).ToString();
                case 0x6F:
                    if (bLength == 4) return dtBase.AddDays(BitConverter.ToUInt16(a, 0)).AddMinutes(BitConverter.ToUInt16(a, 2));
                    return dtBase.AddDays(BitConverter.ToInt32(a, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(a, 4) * 10 / 3.0));
                default:
                    byte[] arrMagnitude = new byte[bLength];
                    Array.Copy(a, 1, arrMagnitude, 0, bLength - 1);
                    BigInteger oMagnitude = new BigInteger(arrMagnitude);
                    decimal dValue = (decimal)oMagnitude;
                    for (int i = 0; i < bScale; i++) dValue /= 10m;
                    return a[0] == 1 ? dValue : -dValue;
            }
        }

        private object Decode(byte[] a)
        {
            if (bType == 0xA5 || bType == 0xAD) return a;
            return bType == 0xE7 ? Encoding.Unicode.GetString(a) : oLatin1.GetString(a);
        }

        public void WriteValue(BinaryWriter w, object oValue)
        {
            bool bNull = oValue == null || oValue is DBNull;
            if (bType == 0xE7 || bType == 0xA7 || bType == 0xA5 || bType == 0xAD)
            {
                byte[] a = bNull ? null : oValue as byte[] ?? (bType == 0xA7 ? oLatin1 : Encoding.Unicode).GetBytes(ToText(oValue));
                if (bPlp)
                {
                    if (a == null) { w.Write(ulong.MaxValue); return; }
                    w.Write((ulong)a.Length);
                    if (a.Length > 0) { w.Write(a.Length); w.Write(a); }
                    w.Write(0);
                }
                else if (a == null) w.Write((ushort)0xFFFF);
                else { w.Write((ushort)a.Length); w.Write(a); }
                return;
            }
            if (bNull) { w.Write((byte)0); return; }
            switch (bType)
            {
                case 0x26:
                    w.Write((byte)iLength);
                    w.Write(BitConverter.GetBytes(Convert.ToInt64(oValue)), 0, iLength);
                    break;
                case 0x68: w.Write((byte)1); w.Write((byte)(Convert.ToBoolean(oValue) ? 1 : 0)); break;
                case 0x6D:
                    w.Write((byte)iLength);
                    if (iLength == 4) w.Write(Convert.ToSingle(oValue)); else w.Write(Convert.ToDouble(oValue));
                    break;
                case 0x24: w.Write((byte)16); w.Write((oValue is Guid ? (Guid)oValue : Guid.Parse(ToText(oValue))).ToByteArray()); break;
                case 0x6F:
                    DateTime dt = oValue is DateTimeOffset ? ((DateTimeOffset)oValue).DateTime : Convert.ToDateTime(oValue);
                    int iDays = (dt.Date - dtBase).Days;
                    long lTicks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (lTicks >= 300L * 86400) { iDays++; lTicks = 0; }
                    if (iLength == 4) { w.Write((byte)4); w.Write((ushort)iDays); w.Write((ushort)(lTicks / 300 / 60)); }
                    else { w.Write((byte)8); w.Write(iDays); w.Write((uint)lTicks); }
                    break;
                default:
                    decimal dValue = Math.Round(Convert.ToDecimal(oValue), Math.Min((int)bScale, 28));
                    int[] arrBits = decimal.GetBits(dValue);
                    int iScale = (arrBits[3] >> 16) & 0xFF;
                    BigInteger oMagnitude = new BigInteger((uint)arrBits[0]) | (new BigInteger((uint)arrBits[1]) << 32) | (new BigInteger((uint)arrBits[2]) << 64);
                    oMagnitude = iScale < bScale ? oMagnitude * BigInteger.Pow(10, bScale - iScale) : oMagnitude / BigInteger.Pow(10, iScale - bScale);
                    byte[] arrMagnitude = new byte[16];
                    byte[] arrRaw = oMagnitude.ToByteArray();
                    Array.Copy(arrRaw, arrMagnitude, Math.Min(arrRaw.Length, 16));
                    w.Write((byte)0x11); w.Write((byte)(arrBits[3] < 0 ? 0 : 1)); w.Write(arrMagnitude);
                    break;
            }
        }

        private static string ToText(object oValue)
        {
            return oValue is DateTime ? ((DateTime)oValue).ToString("yyyy-MM-dd HH:mm:ss.fff") : Convert.ToString(oValue, System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
