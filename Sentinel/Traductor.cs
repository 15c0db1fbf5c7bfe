/*
 * Moves transaction rows from the database named by the DBTraductor setting into an sss_trans
 * table on the database named by DBSentinel, one row per call of GuardaSentinel. GuardaSentinel
 * reads the oldest row still flagged sentinel=0 and fills some of its gaps from rows with the same
 * P_37/P_11 pair that are already flagged 1. It then flags every row with that pair and, only when
 * P_49 has exactly three characters, writes one positional insert. Rows missing either key are
 * deleted instead of copied. Failures are caught and written through LogAplicacion to a daily
 * file; the remaining helpers format the current date and time, fixed-width timestamps and amounts
 * with implied decimals.
 */
namespace Sentinel
{
	/// <summary>
	/// Descripción breve de Traductor.
	/// </summary>
	public class Traductor
	{
		/// <summary>
		/// Returns nothing and takes no input; its effects show only in the two databases and the
		/// log file. Each call handles at most one pending row, so calling it repeatedly drains the
		/// queue oldest first by FECHA_INS. The flag update runs before the sss_trans insert, so if
		/// the insert throws, the row stays flagged and the select no longer returns it.
		/// </summary>
		public void GuardaSentinel()
		{

			// Declared outside the try so the finally block can dispose or close whichever command
			// and connection were last assigned.
			System.Data.SqlClient.SqlConnection con = null;
			
			System.Data.SqlClient.SqlCommand comando = null;
			

			string sql = "";


            entMensaje mensaje = new entMensaje();

			// Both keys start empty so that, when no pending row exists, the key check after the
			// read takes the delete path and the final insert is skipped.
			mensaje.P_11="";
			mensaje.P_37="";

			try
			{

				// The column order fixes the ordinal indexes used in the read loop, so adding or
				// moving a column shifts every later GetSqlValue index; P_49 is selected twice, at
				// positions 4 and 15.
				sql= "select TOP 1 P_11,P_12,P_13,SUB_35_PAN,P_49,P_4,SUB_3_TR_TYP,SUB_48_R_ID";
				sql=sql  + ",H_0002,P_37,P_38,P_39,P_22,P_18,P_32,P_49,SUB_35_BIN";
				sql=sql  + ",H_0007,SUB_63_Q1,SUB_60_T_LN,SUB_63_04,SUB_35_ED,S_95,FECHA_INS";
				sql=sql  + " from tbl_tra_iso";
				sql=sql  + " where sentinel=0 order by FECHA_INS asc";

				con = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["DBTraductor"]);
				
				con.Open();
				
				comando = new System.Data.SqlClient.SqlCommand(sql, con);

				System.Data.SqlClient.SqlDataReader myReader=comando.ExecuteReader();
				
				// Because of TOP 1, this loop runs at most once.
				while(myReader.Read())
				{
                    mensaje.P_11 = myReader.GetSqlValue(0).ToString();
                    mensaje.P_12 = myReader.GetSqlValue(1).ToString();
                    mensaje.P_13 = myReader.GetSqlValue(2).ToString();                    
                    mensaje.SUB_35_PAN =myReader.GetSqlValue(3).ToString();                    
                    mensaje.P_49 =  myReader.GetSqlValue(4).ToString();                    
                    mensaje.P_4 = myReader.GetSqlValue(5).ToString();                    
                    mensaje.SUB_3_TR_TYP = myReader.GetSqlValue(6).ToString();                                        
                    mensaje.SUB_48_R_ID=myReader.GetSqlValue(7).ToString();                    
                    mensaje.H_0002=myReader.GetSqlValue(8).ToString();                    
                    mensaje.P_37=myReader.GetSqlValue(9).ToString();                    
                    mensaje.P_38 = myReader.GetSqlValue(10).ToString();                    
                    mensaje.P_39 = myReader.GetSqlValue(11).ToString();                    
                    mensaje.P_22 = myReader.GetSqlValue(12).ToString();                    
                    mensaje.P_18 = myReader.GetSqlValue(13).ToString();                    
                    mensaje.P_32 = myReader.GetSqlValue(14).ToString();                    
                    mensaje.P_49 = myReader.GetSqlValue(15).ToString();                    
                    mensaje.SUB_35_BIN =myReader.GetSqlValue(16).ToString();                    
                    mensaje.H_0007 =myReader.GetSqlValue(17).ToString();					
                    mensaje.SUB_63_Q1 =myReader.GetSqlValue(18).ToString();
                    mensaje.SUB_60_T_LN=myReader.GetSqlValue(19).ToString();					
                    mensaje.SUB_63_04 =myReader.GetSqlValue(20).ToString();                     
                    mensaje.SUB_35_ED =myReader.GetSqlValue(21).ToString();
                    // Only S_95 and Fecha_ins are checked for DBNull and become null; every other
                    // column is turned into text through GetSqlValue().ToString().
                    mensaje.S_95 =myReader.IsDBNull(22) ? null : myReader.GetSqlValue(22).ToString();
                    // hh is the 12-hour clock, so tt must carry the AM/PM marker for the hour to
                    // survive the round trip; fff keeps the milliseconds.
                    mensaje.Fecha_ins=myReader.IsDBNull(23) ? null : myReader.GetDateTime(23).ToString("MMM dd yyyy hh:mm:ss:ffftt", System.Globalization.CultureInfo.InvariantCulture);
					
				}
                // The reader is closed before the next command runs on the same connection,
                // because SqlClient allows only one open reader per connection unless multiple
                // active result sets are enabled.
                myReader.Close();

                if (!mensaje.P_37.Equals("") && !mensaje.P_11.Equals(""))
                {
					// Looks only at rows already flagged 1 that share both keys with the pending
					// row.
					sql= "select P_12,P_13,P_38,P_18,SUB_48_R_ID,SUB_43_TRM_OW,";
					sql=sql  + "SUB_63_Q2,SUB_43_TRM_TCO,P_41,SUB_43_TRM_TS,SUB_125_DRAFT,SUB_63_C0,SUB_60_T_LN,P_49";
					sql=sql  + " from tbl_tra_iso where sentinel=1";
					sql=sql  + " and P_37=@P_37 and P_11=@P_11";

                    comando = new System.Data.SqlClient.SqlCommand(sql, con);
                    comando.Parameters.AddWithValue("@P_37", mensaje.P_37);
                    comando.Parameters.AddWithValue("@P_11", mensaje.P_11);

                    myReader=comando.ExecuteReader();
				
                    // El datos de la segunda posta de seguridad
                    while(myReader.Read())
                    {
                        // P_12, P_13, P_38, SUB_60_T_LN and P_49 are filled only while still
                        // empty, so the first matching row with a non-empty value wins. The other
                        // fields are assigned on every pass, so with several matches the last row
                        // read wins, and without ORDER BY that order is not fixed.
                        if (mensaje.P_12.Equals(""))
                        {
                            mensaje.P_12 = myReader.GetSqlValue(0).ToString();
                        }
                        if (mensaje.P_13.Equals(""))
                        {
                            mensaje.P_13 = myReader.GetSqlValue(1).ToString();
                        }
                        if (mensaje.P_38.Equals(""))
                        {
                            mensaje.P_38 = myReader.GetSqlValue(2).ToString();
                        }
                        mensaje.P_18 = myReader.GetSqlValue(3).ToString();
                        mensaje.SUB_48_R_ID=myReader.GetSqlValue(4).ToString();
                        mensaje.SUB_43_TRM_OW=myReader.GetSqlValue(5).ToString();						
                        mensaje.SUB_63_Q2 = myReader.GetSqlValue(6).ToString(); 
                        mensaje.SUB_43_TRM_TCO = myReader.GetSqlValue(7).ToString(); 
                        mensaje.P_41 = myReader.GetSqlValue(8).ToString(); 
                        mensaje.SUB_43_TRM_TS = myReader.GetSqlValue(9).ToString(); 
                        mensaje.SUB_125_DRAFT=myReader.GetSqlValue(10).ToString(); 
                        mensaje.SUB_63_C0=myReader.GetSqlValue(11).ToString(); 
                        if (mensaje.SUB_60_T_LN.Equals(""))
                        {
                            mensaje.SUB_60_T_LN=myReader.GetSqlValue(12).ToString(); 
                        }
                        if (mensaje.P_49.Equals(""))
                        {
                            mensaje.P_49=myReader.GetSqlValue(13).ToString(); 
                        }
					}
                    myReader.Close();
                }
                else
                {
                    // Only rows lacking a key go: a complete row that shares the other key stays.
                    sql= "delete from tbl_tra_iso where (P_37=@P_37 or P_11=@P_11) and (P_37='' or P_11='')";

                    comando = new System.Data.SqlClient.SqlCommand(sql, con);
                    comando.Parameters.AddWithValue("@P_37", mensaje.P_37);
                    comando.Parameters.AddWithValue("@P_11", mensaje.P_11);

                    comando.ExecuteNonQuery();
                }

                // Flags every row carrying this key pair, including the one just read, so the next
                // call's select moves on to a different row.
                sql= "update tbl_tra_iso set sentinel=1 where P_37=@P_37 and P_11=@P_11";
				
                comando = new System.Data.SqlClient.SqlCommand(sql, con);
                comando.Parameters.AddWithValue("@P_37", mensaje.P_37);
                comando.Parameters.AddWithValue("@P_11", mensaje.P_11);

                comando.ExecuteNonQuery();
				comando.Dispose();




				// The first connection is closed here because con is reassigned to the DBSentinel
				// connection before the insert.
				con.Close();



				if (mensaje.P_11!=null && mensaje.P_11!="" && mensaje.P_37!=null && mensaje.P_37!="")
				{
					// Inserta el Grupo para Sentinel y los procesa

					// Inserta en sss_trans

					if (mensaje.P_49.Length==3)
					{
						// The insert has no column list, so the order of appended fragments must
						// match the sss_trans column order exactly; each fragment is either a
						// parameter or a literal NULL.
						comando = new System.Data.SqlClient.SqlCommand();

						sql= "insert into sss_trans values(";
						sql = sql + "@SUB_35_PAN,";
						comando.Parameters.AddWithValue("@SUB_35_PAN", mensaje.SUB_35_PAN);

						// When P_49 is "484", P_4 goes into the second column and the seventh gets
						// NULL; for any other three-character P_49 the second is NULL and P_4 goes
						// into the seventh.
						if (mensaje.P_49=="484")
						{
							sql = sql + "@P_4,";
							comando.Parameters.AddWithValue("@P_4", mensaje.P_4);
						}
						else
							sql = sql  + "NULL,";
						sql = sql + "@SUB_3_TR_TYP,";
						comando.Parameters.AddWithValue("@SUB_3_TR_TYP", mensaje.SUB_3_TR_TYP);

						sql = sql + "@SUB_48_R_ID,";
						comando.Parameters.AddWithValue("@SUB_48_R_ID", mensaje.SUB_48_R_ID);
						sql = sql + "@SUB_43_TRM_OW,";
						comando.Parameters.AddWithValue("@SUB_43_TRM_OW", mensaje.SUB_43_TRM_OW);
						sql=sql  + "NULL,";


						if (mensaje.P_49!="484")
						{
							sql = sql + "@P_4,";
							comando.Parameters.AddWithValue("@P_4", mensaje.P_4);
						}
						else
							sql = sql  + "NULL,";

						// Fecha_ins was read into style 9's own text (mon dd yyyy hh:mi:ss:mmmAM) in
						// the invariant culture, so SQL Server reads it back whatever the local culture.
						sql = sql + "convert(DATETIME,@Fecha_ins,9),";
						comando.Parameters.AddWithValue("@Fecha_ins", mensaje.Fecha_ins);
						sql = sql + "@H_0002,";
						comando.Parameters.AddWithValue("@H_0002", mensaje.H_0002);
						sql = sql + "@P_38,";
						comando.Parameters.AddWithValue("@P_38", mensaje.P_38);
						sql = sql + "@P_39,";
						comando.Parameters.AddWithValue("@P_39", mensaje.P_39);
						sql=sql  + "NULL,";

						// Takes the 11th and 12th characters; for example "ABCDEFGHIJKL" gives
						// "KL", and anything shorter than 12 characters gives NULL.
						if (mensaje.SUB_63_Q2!=null && mensaje.SUB_63_Q2.Length>=12)
						{
							sql = sql + "@SUB_63_Q2,";
							comando.Parameters.AddWithValue("@SUB_63_Q2", mensaje.SUB_63_Q2.Substring(10,2));
						}
						else
							sql=sql  + "NULL,";

						sql = sql + "@P_22,";
						comando.Parameters.AddWithValue("@P_22", mensaje.P_22);
						sql = sql + "@P_18,";
						comando.Parameters.AddWithValue("@P_18", mensaje.P_18);
						sql = sql + "@P_32,";
						comando.Parameters.AddWithValue("@P_32", mensaje.P_32);
						sql = sql + "@P_49,";
						comando.Parameters.AddWithValue("@P_49", mensaje.P_49);
						sql = sql + "@SUB_35_BIN,";
						comando.Parameters.AddWithValue("@SUB_35_BIN", mensaje.SUB_35_BIN);


						sql = sql + "@SUB_43_TRM_TCO,";
						comando.Parameters.AddWithValue("@SUB_43_TRM_TCO", mensaje.SUB_43_TRM_TCO);
						// @P_39 was already added above; SQL Server lets one named parameter
						// appear more than once in a statement, so no second AddWithValue is
						// needed.
						sql = sql + "@P_39,";
						sql = sql + "@H_0007,";
						comando.Parameters.AddWithValue("@H_0007", mensaje.H_0007);
						sql=sql  + "NULL,";

						// Takes only the 11th character (index 10); shorter values give NULL.
						if (mensaje.SUB_63_Q1!=null && mensaje.SUB_63_Q1.Length>=11)
						{
							sql = sql + "@SUB_63_Q1,";
							comando.Parameters.AddWithValue("@SUB_63_Q1", mensaje.SUB_63_Q1.Substring(10,1));
						}
						else
							sql=sql  + "NULL,";

						sql=sql  + "NULL,";
						sql = sql + "@SUB_43_TRM_TS,";
						comando.Parameters.AddWithValue("@SUB_43_TRM_TS", mensaje.SUB_43_TRM_TS);
						sql=sql  + "NULL,";
						sql=sql  + "NULL,";
						sql=sql  + "NULL,";

						sql = sql + "@P_37,";
						comando.Parameters.AddWithValue("@P_37", mensaje.P_37);
						sql = sql + "@SUB_125_DRAFT,";
						comando.Parameters.AddWithValue("@SUB_125_DRAFT", mensaje.SUB_125_DRAFT);

						sql = sql + "@P_12,";
						comando.Parameters.AddWithValue("@P_12", mensaje.P_12);
						sql = sql + "@P_13,";
						comando.Parameters.AddWithValue("@P_13", mensaje.P_13);
						sql = sql + "@SUB_60_T_LN,";
						comando.Parameters.AddWithValue("@SUB_60_T_LN", mensaje.SUB_60_T_LN);


						// Takes only the 32nd character (index 31); shorter values give NULL.
						if (mensaje.SUB_63_C0!=null && mensaje.SUB_63_C0.Length>=32)
						{
							sql = sql + "@SUB_63_C0,";
							comando.Parameters.AddWithValue("@SUB_63_C0", mensaje.SUB_63_C0.Substring(31,1));
						}
						else
							sql=sql  + "NULL,";


						// Takes only the 29th character (index 28); shorter values give NULL.
						if (mensaje.SUB_63_04!=null && mensaje.SUB_63_04.Length>=29)
						{
							sql = sql + "@SUB_63_04,";
							comando.Parameters.AddWithValue("@SUB_63_04", mensaje.SUB_63_04.Substring(28,1));
						}
						else
							sql=sql  + "NULL,";

						sql = sql + "@SUB_35_ED,";
						comando.Parameters.AddWithValue("@SUB_35_ED", mensaje.SUB_35_ED);
						sql = sql + "@P_41,";
						comando.Parameters.AddWithValue("@P_41", mensaje.P_41);

						// The single & evaluates both sides, but comparing a null string with !=
						// does not throw, so a null S_95 still reaches the NULL branch. A
						// 20-character value is cut to its first 12 characters; a 5-character
						// value is kept whole.
						if (!(mensaje.S_95==null) & mensaje.S_95!="")
						{
							sql = sql + "@S_95,";
							comando.Parameters.AddWithValue("@S_95", mensaje.S_95.Substring(0,System.Math.Min(12,mensaje.S_95.Length)));
						}
						else
							sql = sql  + "NULL,";

						sql=sql  + "NULL,";
						sql=sql  + "NULL,";								
						sql=sql  + "NULL,";
						sql=sql  + "NULL,";
						sql=sql  + "NULL,";

						sql = sql + "@P_11)" ;
						comando.Parameters.AddWithValue("@P_11", mensaje.P_11);

						// The command was built without a connection; it is attached here to the
						// separate DBSentinel database.
						con = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["DBSentinel"]);
						
						con.Open();
						
						comando.CommandText = sql;
						comando.Connection = con;

						comando.ExecuteNonQuery();
					
					}
				}
			}
			catch (System.Exception ex)
			{
				// sql holds whichever statement was last assigned, which for the insert may be
				// only partly built when the exception occurred.
				LogAplicacion("Query Sentinel:" + sql);
				
				LogAplicacion("Error insertar en Sentinel:" + ex.ToString()); 		
			}
			finally
			{	
                if (comando != null)
                    comando.Dispose();
                if (con != null)
                    con.Close();
			}            
					
      
		}

		/// <summary>
		/// Builds the current local date as year-month-day, padding one-digit months and days with
		/// a leading zero, so month 3 becomes "03".
		/// </summary>
		private string CalcularFecha()
		{
			
			string fecha_year = System.DateTime.Now.Year.ToString();
			string fecha_month = System.DateTime.Now.Month.ToString();
			
			if (fecha_month.Length==1)
				fecha_month = "0" + fecha_month;

			string fecha_day = System.DateTime.Now.Day.ToString();

			if (fecha_day.Length==1)
				fecha_day = "0" + fecha_day;

			string fecha = fecha_year + "-" + fecha_month + "-" + fecha_day;

			return fecha;
		}
		
		/// <summary>
		/// Builds the current local time on the 24-hour clock, padding each part to two digits; for
		/// example 9:05:07 becomes "09:05:07".
		/// </summary>
		private string CalcularTiempo()
		{
			string fecha_hour = System.DateTime.Now.Hour.ToString();
			
			if (fecha_hour.Length==1)
				fecha_hour = "0" + fecha_hour;

			string fecha_min = System.DateTime.Now.Minute.ToString();
			
			if (fecha_min.Length==1)
				fecha_min = "0" + fecha_min;

			string fecha_sec = System.DateTime.Now.Second.ToString();
			
			if (fecha_sec.Length==1)
				fecha_sec = "0" + fecha_sec;

			string fecha = fecha_hour + ":" + fecha_min + ":" + fecha_sec;

			return fecha;
		}

		/// <summary>
		/// Reads fixed-width pieces in the order year(4), month(2), day(2), hour(2), minute(2),
		/// second(2). For example, "00000102030405" becomes "0000-01-02 03:04:05". The input
		/// needs at least 14 characters or Substring throws.
		/// </summary>
		public string Formato( string campo)
		{
			
			string FYear=campo.Substring(0,4);
			// Each field is cut from the front and then dropped, so every later Substring(0,2)
			// starts at the next field.
			campo=campo.Substring(4);

			string FMonth=campo.Substring(0,2);
			campo=campo.Substring(2);

			string FDay=campo.Substring(0,2);
			campo=campo.Substring(2);

			string FHour=campo.Substring(0,2);
			campo=campo.Substring(2);

			string FMin=campo.Substring(0,2);
			campo=campo.Substring(2);

			string FSec=campo.Substring(0,2);

			// The pieces are not checked as digits or valid ranges; any characters pass through
			// unchanged.
			string FeFormato= FYear + "-" +	FMonth + "-" + FDay + " " + FHour + ":" + FMin + ":" + FSec;
			
			return FeFormato;
		}

		/// <summary>
		/// Appends a block of three lines to a file named for the current day: the time of day, the
		/// given text, and a separator line.
		/// </summary>
		private void LogAplicacion(string datos)
		{
			// The parts are not zero-padded, so month 3 day 7 gives "-3-7" in the name; the path
			// is relative, so the file lands in the process's current directory and AppendText
			// creates it if needed.
			string filename="app"+System.DateTime.Now.Year + "-" + System.DateTime.Now.Month + "-" + System.DateTime.Now.Day + ".xml";
			System.IO.StreamWriter sw = System.IO.File.AppendText(filename);
			sw.WriteLine(System.DateTime.Now.TimeOfDay + ":   ");
			sw.WriteLine(datos);
			sw.WriteLine("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
			sw.Close();
		}

		/// <summary>
		/// Inserts a decimal point before the last two characters: "12345" becomes "123.45" and
		/// "05" becomes ".05". An input shorter than 2 characters makes Substring throw.
		/// </summary>
		private string CalcularMonto(string campo)
		{
			int CantidadCaracteres=campo.Length;
			
			string ultimosdecim=campo.Substring(CantidadCaracteres-2);

			campo=campo.Substring(0,CantidadCaracteres-2);

			campo=campo  + "." + ultimosdecim;

			return campo;

		}

	}
}
