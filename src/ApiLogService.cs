/*
 * Inserts one row into API_LOG per call, opening a new connection through the provider named by
 * the ApiLog connection string and binding every value as a parameter created by that provider's
 * command.
 */
using System;
using System.Configuration;
using System.Data.Common;

namespace DigiLockerApp
{
    /// <summary>
    /// Writes to API_LOG (ApiLog.sql) through the provider that Web.config's ApiLog connection
    /// string names.
    /// </summary>
    public static class ApiLogService
    {
        public static void ApiLog(string Operation_name, string Payload, string ExceptionMsg, string ExceptionFlag)
        {
            // A missing ApiLog entry leaves setting null, so the next line throws
            // NullReferenceException.
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings["ApiLog"];
            using (DbConnection con = DbProviderFactories.GetFactory(setting.ProviderName).CreateConnection())
            using (DbCommand cmd = con.CreateCommand())
            {
                con.ConnectionString = setting.ConnectionString;
                // The colon-prefixed placeholders need a provider that accepts that
                // named-parameter syntax.
                cmd.CommandText = "INSERT INTO API_LOG (OPERATION_NAME, PAYLOAD, EXCEPTION_MSG, EXCEPTION_FLAG, LOG_TIME) "
                    + "VALUES (:OPERATION_NAME, :PAYLOAD, :EXCEPTION_MSG, :EXCEPTION_FLAG, :LOG_TIME)";
                AddParameter(cmd, "OPERATION_NAME", Operation_name);
                AddParameter(cmd, "PAYLOAD", Payload);
                AddParameter(cmd, "EXCEPTION_MSG", ExceptionMsg);
                AddParameter(cmd, "EXCEPTION_FLAG", ExceptionFlag);
                // LOG_TIME is the server's local clock, not UTC.
                AddParameter(cmd, "LOG_TIME", DateTime.Now);
                // Errors from Open or ExecuteNonQuery reach the caller, and the using blocks still
                // dispose the command and connection.
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }

        private static void AddParameter(DbCommand cmd, string name, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            cmd.Parameters.Add(parameter);
        }
    }
}
