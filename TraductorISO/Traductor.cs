/*
 * Stores parsed message entities in SQL Server. GuardaTraductor and GuardaTraductorResp write
 * every field of an entMensaje as one row of tbl_tra_iso. GuardaSentinel builds one sss_trans row
 * from the incoming entity plus values it looks up in tbl_tra_iso rows with the same
 * DataElement11, so those values are only found once such a row has been stored. Each method
 * assembles a positional INSERT text while Parametro collects matching @p0, @p1 ... parameters in
 * the same order, then opens its own connection from appSettings, executes, and closes it. No
 * insert method rethrows: failures go to LogAplicacion's daily file and the call returns normally.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;

namespace TraductorISO
{
    /// <summary>
    /// Holds no fields, so every call is independent; each insert method creates and releases its
    /// own connection and command.
    /// </summary>
    public class Traductor
    {

        /// <summary>
        /// Inserts one tbl_tra_iso row from every entity field in a fixed order, ending with the
        /// current server timestamp and the literal 1; a null field is stored as an empty string by
        /// Parametro.
        /// </summary>
        public void GuardaTraductor(entMensaje entidad)
        {

            SqlConnection con = null;
            SqlCommand command = null;

            string cadSQL = "";
            List<SqlParameter> parametros = new List<SqlParameter>();

            try
            {
                // The INSERT names no columns, so the order and count of the values below must
                // match the table's column order exactly; adding, removing or reordering one line
                // shifts every later value into the wrong column or makes the statement fail.
                cadSQL = "insert into tbl_tra_iso values(";
                cadSQL = cadSQL + Parametro(parametros, entidad.HeaderPart1) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.HeaderPart2) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.HeaderPart3) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.HeaderPart4) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.HeaderPart5) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.HeaderPart6) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.MessageType) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.PrimaryBitmap) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement1) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement2) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement3) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_3_TR_TYP) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_3_TR_FRN_ACC) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_3_TR_TO_ACC) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement4) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement5) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement7) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement9) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement11) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement12) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement13) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement17) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement18) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement19) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement22) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement32) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement35) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_35_BIN) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_35_PAN) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_35_ED) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement37) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement38) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement39) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement41) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement43) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_43_TRM_OW) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_43_TRM_TC) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_43_TRM_TS) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_43_TRM_TCO) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement45) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement48) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_48_R_ID) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_48_R_GR) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement49) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement50) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement54) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement60) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_60_T_FIID) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_60_T_LN) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_60_T_TO) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement61) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement63) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_63_Q2) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_63_C0) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_63_C4) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_63_Q1) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_63_04) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement90) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_90_O_TYP) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_90_O_SQN) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_90_TR_DT) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_90_TR_TM) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_90_O_CD) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_90_FLL) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement95) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_95_ACT_AM) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_95_FLL) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement100) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement121) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement123) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement125) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_125_SERV) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_125_ORIG) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_125_DEST) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_125_DRAFT) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_125_FLAG) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement126) + ",";
                // The trailing literal is the only difference from GuardaTraductorResp, which
                // writes 0 in this position.
                cadSQL = cadSQL + "CURRENT_TIMESTAMP,1)";

              
                // Opened only after the SQL text is complete, so a failure while building the text
                // never leaves a connection open.
                con = new SqlConnection(ConfigurationSettings.AppSettings["DBTraductor"]);
                con.Open();
                command = new SqlCommand(cadSQL, con);
                // The parameter list was filled by the same Parametro calls that wrote @p0, @p1
                // ... into the text, so names and values line up one to one.
                command.Parameters.AddRange(parametros.ToArray());
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // The SQL text built so far and the stack trace are logged; the exception message
                // itself is not written, and the exception is swallowed, so callers cannot tell
                // the row was not stored.
                LogAplicacion("Conexion OK:" + cadSQL);
                LogAplicacion("Error insertar en Traductor:" + e.StackTrace);
            }
            finally
            {
                // Both objects may still be null if the failure happened before they were created,
                // hence the checks.
                if (command != null)
                    command.Dispose();
                if (con != null)
                    con.Close();
               
            }

        }


        /// <summary>
        /// Same statement and parameter order as GuardaTraductor; only the trailing literal
        /// differs, 0 here instead of 1.
        /// </summary>
        public void GuardaTraductorResp(entMensaje entidad)
        {

            SqlConnection con = null;
            SqlCommand command = null;

            string cadSQL = "";
            List<SqlParameter> parametros = new List<SqlParameter>();
            
            try
            {
                cadSQL = "insert into tbl_tra_iso values(";
                cadSQL = cadSQL + Parametro(parametros, entidad.HeaderPart1) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.HeaderPart2) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.HeaderPart3) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.HeaderPart4) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.HeaderPart5) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.HeaderPart6) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.MessageType) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.PrimaryBitmap) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement1) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement2) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement3) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_3_TR_TYP) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_3_TR_FRN_ACC) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_3_TR_TO_ACC) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement4) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement5) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement7) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement9) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement11) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement12) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement13) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement17) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement18) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement19) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement22) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement32) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement35) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_35_BIN) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_35_PAN) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_35_ED) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement37) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement38) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement39) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement41) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement43) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_43_TRM_OW) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_43_TRM_TC) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_43_TRM_TS) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_43_TRM_TCO) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement45) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement48) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_48_R_ID) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_48_R_GR) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement49) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement50) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement54) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement60) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_60_T_FIID) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_60_T_LN) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_60_T_TO) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement61) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement63) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_63_Q2) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_63_C0) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_63_C4) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_63_Q1) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_63_04) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement90) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_90_O_TYP) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_90_O_SQN) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_90_TR_DT) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_90_TR_TM) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_90_O_CD) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_90_FLL) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement95) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_95_ACT_AM) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_95_FLL) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement100) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement121) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement123) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement125) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_125_SERV) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_125_ORIG) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_125_DEST) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_125_DRAFT) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_125_FLAG) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement126) + ",";
                // 0 marks rows written by this method, versus 1 from GuardaTraductor, in the last
                // column.
                cadSQL = cadSQL + "CURRENT_TIMESTAMP,0)";

                
                con = new SqlConnection(ConfigurationSettings.AppSettings["DBTraductor"]);
                con.Open();
                command = new SqlCommand(cadSQL, con);
                command.Parameters.AddRange(parametros.ToArray());
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                LogAplicacion("Conexion OK:" + cadSQL);
                LogAplicacion("Error insertar en Traductor:" + e.StackTrace);
            }
            finally
            {
                if (command != null)
                    command.Dispose();
                if (con != null)
                    con.Close();
               
            }

        }


        /// <summary>
        /// Runs two steps on two databases: a lookup in tbl_tra_iso keyed by DataElement11, then a
        /// positional INSERT into sss_trans mixing incoming fields, looked-up fields, fixed
        /// substrings and literal NULLs.
        /// </summary>
        public void GuardaSentinel(entMensaje entidad)
        {

            SqlConnection con = null;
            SqlCommand command = null;

            string cadSQL = "";
            List<SqlParameter> parametros = new List<SqlParameter>();
            // Receives the looked-up columns; if the lookup returns no rows its fields keep their
            // initial values and are later written through Parametro like any other value.
            entMensaje entJoin = new entMensaje();

            try
            {
                ///query semiJOIN
                string Join = "select SUB_43_TRM_OW,SUB_63_Q2,SUB_43_TRM_TCO,P_41,SUB_43_TRM_TS,SUB_125_DRAFT,SUB_63_C0 from tbl_tra_iso where P_11=@P_11 and H_0007 in ('0200','0220','0420')";

                con = new SqlConnection(ConfigurationSettings.AppSettings["DBTraductor"]);
                con.Open();
                command = new SqlCommand(Join, con);
                // Null is turned into an empty string, matching how Parametro stored a null
                // DataElement11 in tbl_tra_iso, so such rows can still be matched.
                command.Parameters.AddWithValue("@P_11", entidad.DataElement11 ?? "");
               
                SqlDataReader reader = command.ExecuteReader();
                // When several rows match, each one overwrites entJoin, so the values from the
                // last row read are kept.
                while (reader.Read())
                {
                    entJoin.SUB_43_TRM_OW = reader.GetSqlValue(0).ToString();
                    entJoin.SUB_63_Q2 = reader.GetSqlValue(1).ToString();
                    entJoin.SUB_43_TRM_TCO = reader.GetSqlValue(2).ToString();
                    entJoin.DataElement41 = reader.GetSqlValue(3).ToString();
                    entJoin.SUB_43_TRM_TS = reader.GetSqlValue(4).ToString();
                    entJoin.SUB_125_DRAFT = reader.GetSqlValue(5).ToString();
                    entJoin.SUB_63_C0 = reader.GetSqlValue(6).ToString();
                }
                // The reader, command and connection are released here because the same variables
                // are reassigned for the second database; the finally block only sees whichever
                // pair is current when it runs.
                reader.Close();

                command.Dispose();
                con.Close();

                ///query final para guardar en Sentinel a SQL 

                cadSQL = "insert into sss_trans values(";
                // Positional INSERT into sss_trans: each Parametro call or NULL literal below
                // fills the next column, so the sequence must match the table's column order.
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_35_PAN) + ",";

                // Only when DataElement49 equals "484" does DataElement4 go in this column; any
                // other value, including null, puts NULL here.
                if (entidad.DataElement49 == "484") //valida tipo de moneda
                    cadSQL = cadSQL + Parametro(parametros, entidad.DataElement4) + ",";
                else
                    cadSQL = cadSQL + "NULL,";

                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_3_TR_TYP) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_48_R_ID) + ",";
                cadSQL = cadSQL + Parametro(parametros, entJoin.SUB_43_TRM_OW) + ",";
                cadSQL = cadSQL + "NULL,";

                // The mirror of the earlier check: for any value other than "484" the amount goes
                // in this column instead. So exactly one of the two columns receives DataElement4
                // and the other gets NULL.
                if (entidad.DataElement49 != "484") //valida tipo de moneda
                    cadSQL = cadSQL + Parametro(parametros, entidad.DataElement4) + ",";
                else
                    cadSQL = cadSQL + "NULL,";

                cadSQL = cadSQL + "CURRENT_TIMESTAMP,";
                cadSQL = cadSQL + Parametro(parametros, entidad.HeaderPart2) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement38) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement39) + ",";

                cadSQL = cadSQL + "NULL,";
                                
                // Takes the two characters at indexes 10 and 11, for example "KL" from
                // "ABCDEFGHIJKLM". The test requires more than 12 characters, so a value of
                // exactly 12 characters also gets NULL.
                if (entJoin.SUB_63_Q2 != null && entJoin.SUB_63_Q2.Length > 12)
                   cadSQL = cadSQL + Parametro(parametros, entJoin.SUB_63_Q2.Substring(10, 2)) + ",";
                else
                    cadSQL = cadSQL + "NULL,";

                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement22) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement18) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement32) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement49) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_35_BIN) + ",";
                cadSQL = cadSQL + Parametro(parametros, entJoin.SUB_43_TRM_TCO) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement39) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.MessageType) + ",";
                cadSQL = cadSQL + "NULL,";
               

                // Takes the single character at index 10; the value must be longer than 11
                // characters, so "ABCDEFGHIJKL" yields "K" and an 11-character value yields NULL.
                if (entidad.SUB_63_Q1 != null && entidad.SUB_63_Q1.Length > 11)
                    cadSQL = cadSQL + Parametro(parametros, entidad.SUB_63_Q1.Substring(10, 1)) + ",";
                else
                    cadSQL = cadSQL + "NULL,";

                cadSQL = cadSQL + "NULL,";
                cadSQL = cadSQL + Parametro(parametros, entJoin.SUB_43_TRM_TS) + ",";
                cadSQL = cadSQL + "NULL,";
                cadSQL = cadSQL + "NULL,";
                cadSQL = cadSQL + "NULL,";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement37) + ",";
                cadSQL = cadSQL + Parametro(parametros, entJoin.SUB_125_DRAFT) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement12) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement13) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_60_T_LN) + ",";

                
                // Takes the character at index 31, the 32nd character, and only when the looked-up
                // value has at least 32 characters; otherwise NULL.
                if (entJoin.SUB_63_C0 != null && entJoin.SUB_63_C0.Length > 31)
                    cadSQL = cadSQL + Parametro(parametros, entJoin.SUB_63_C0.Substring(31, 1)) + ",";
                else
                    cadSQL = cadSQL + "NULL,";

                // Takes the character at index 28, the 29th character, when the value has at least
                // 29 characters; otherwise NULL.
                if (entidad.SUB_63_04 != null && entidad.SUB_63_04.Length > 28)
                     cadSQL = cadSQL + Parametro(parametros, entidad.SUB_63_04.Substring(28, 1)) + ",";
                else
                    cadSQL = cadSQL + "NULL,";

                cadSQL = cadSQL + Parametro(parametros, entidad.SUB_35_ED) + ",";
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement41) + ",";
               

                // Only null is checked here: a non-null value shorter than 12 characters makes
                // Substring throw, so the catch block logs the error and no sss_trans row is
                // written.
                if (entidad.SystemElement95 != null)
                    cadSQL = cadSQL + Parametro(parametros, entidad.SystemElement95.Substring(0, 12)) + ",";
                else
                    cadSQL = cadSQL + "NULL,";

                cadSQL = cadSQL + "NULL,";

                cadSQL = cadSQL + "NULL,";
                cadSQL = cadSQL + "NULL,";
                cadSQL = cadSQL + "NULL,";
                cadSQL = cadSQL + "NULL,";
                // The same DataElement11 that keyed the lookup closes the value list, so the
                // statement ends here with ")".
                cadSQL = cadSQL + Parametro(parametros, entidad.DataElement11) + ")";
                
                // Uses the DBSentinel connection string, a different appSettings key from the
                // DBTraductor one used for the lookup.
                con = new SqlConnection(ConfigurationSettings.AppSettings["DBSentinel"]);
                con.Open();
                command = new SqlCommand(cadSQL, con);
                command.Parameters.AddRange(parametros.ToArray());
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {

                // As in the other insert methods, only the SQL text and stack trace are logged and
                // the exception is swallowed.
                LogAplicacion("Query Sentinel:" + cadSQL);
                LogAplicacion("Error insertar en Sentinel:" + e.StackTrace);
            }
            finally
            {
                if (command != null)
                    command.Dispose();
                if (con != null)
                    con.Close();
            }

        }

        private string Parametro(List<SqlParameter> parametros, string valor)
        {
            string nombre = "@p" + parametros.Count;
            parametros.Add(new SqlParameter(nombre, valor ?? ""));
            return nombre;
        }

        /// <summary>
        /// Returns the local date as year-month-day with month and day zero-padded, for example
        /// month 3 and day 7 give "-03-07".
        /// </summary>
        private string CalcularFecha()
        {
            string year = DateTime.Now.Year.ToString();
            string month = DateTime.Now.Month.ToString();
            
            if (month.Length == 1)
                month = "0" + month;

            string day = DateTime.Now.Day.ToString();
            if (day.Length == 1)
                day = "0" + day;

            string fecha = year + "-" + month + "-" + day;
            return fecha;

        }

        /// <summary>
        /// Returns the local time as a 24-hour HH:mm:ss string with each part zero-padded, for
        /// example 9:05:07 becomes "09:05:07".
        /// </summary>
        private string CalcularTiempo()
        {
            string hora = DateTime.Now.Hour.ToString();
            if (hora.Length == 1)
                hora = "0" + hora;

            string minuto = DateTime.Now.Minute.ToString();
            if (minuto.Length == 1)
                minuto = "0" + minuto;

            string segundo = DateTime.Now.Second.ToString();
            if (segundo.Length == 1)
                segundo = "0" + segundo;

            string tiempo = hora + ":" + minuto + ":" + segundo;
            return tiempo;

        }

        /// <summary>
        /// Expects at least 14 characters laid out as YYYYMMDDhhmmss and returns "YYYY-MM-DD
        /// hh:mm:ss". Characters after the 14th are ignored, a shorter string makes Substring
        /// throw, and null throws as well.
        /// </summary>
        public string Formato(string campo)
        {

            string YYYY = campo.Substring(0, 4);
            campo = campo.Substring(4);
            string MM = campo.Substring(0, 2);
            campo = campo.Substring(2);
            string dd = campo.Substring(0, 2);

            campo = campo.Substring(2);
            string HH = campo.Substring(0, 2);
            campo = campo.Substring(2);
            string mm = campo.Substring(0, 2);
            campo = campo.Substring(2);
            string ss = campo.Substring(0, 2);

            string fecha = YYYY + "-" + MM + "-" + dd + " " + HH + ":" + mm + ":" + ss;
            return fecha;
        }

        /// <summary>
        /// Appends one entry per call to a file in the current working directory, named from the
        /// local date without zero padding, for example month 3 and day 7 give "app…-3-7.xml". Each
        /// entry is the time of day, the data and a separator line.
        /// </summary>
        private void LogAplicacion(string datos)
        {
            string nombreLog = "app" + DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day + ".xml";
            // AppendText creates the file when it does not exist, so the first call of each day
            // starts a new file.
            System.IO.StreamWriter log = System.IO.File.AppendText(nombreLog);
            log.WriteLine(DateTime.Now.TimeOfDay + ":   ");
            log.WriteLine(datos);
            log.WriteLine("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
            log.Close();
        }

        /// <summary>
        /// Inserts a decimal point before the last two characters, so "12345" becomes "123.45" and
        /// "45" becomes ".45". A string shorter than two characters makes Substring throw.
        /// </summary>
        private string CalcularMonto(string campo)
        {
            int largo = campo.Length;
            string decimales = campo.Substring(largo - 2);
            campo = campo.Substring(0, largo - 2);
            campo = campo + "." + decimales;
            return campo;
        }
    }
}
