/*
 * Takes raw text holding messages, trims each one to its start marker and routes it by the
 * four-character type that ISO8583.ValidaMensaje reports. Echo requests (0800) are answered
 * through ValidaEcho, and the reply goes back to the caller. Types 0200, 0220 and 0420 are parsed
 * by ValidaISO and stored with Traductor.GuardaTraductor, and 0210, 0230 and 0430 with
 * GuardaTraductorResp. Any other type is written to the daily application log. RecibirMensaje does
 * this for every part of a block split by Parser, and LeerDatos does it for one message. Both log
 * files are named by the current date, and each write first removes older daily files of the month
 * through LimpiarLog.
 */
using System;
using System.IO;

namespace TraductorISO
{
    public class LeerMensaje
    {
        public string inicio;
        public string fin;

        public LeerMensaje()
        {

        }

        /// <summary>
        /// Splits the incoming text with Parser.ParseMensaje and runs each part through the same
        /// steps as LeerDatos, but returns the joined echo replies instead of a single reply. A
        /// block with no echo gives an empty string, and two echoes give their two replies
        /// concatenated with no separator.
        /// </summary>
        public string RecibirMensaje(string mensaje)
        {
            entMensaje objMensaje;
            string respuesta = string.Empty;
            string eco = string.Empty;
            Parser parser = new Parser();

            // ParseMensaje returns an ArrayList, and the foreach below casts each of its items to
            // string.
            System.Collections.ArrayList mensajes = parser.ParseMensaje(mensaje);

            // Each part from the parser is handled alone. An exception in one part is logged and
            // the remaining parts still go through, because the catch is inside the loop.
            foreach (string s in mensajes)
            {
                try
                {
                    // Line breaks are removed before ValidarInicio, so a part split across lines
                    // is seen as one string; the parameter is reused to hold the current part.
                    mensaje = s.Replace(Environment.NewLine, string.Empty);

                    ISO8583 objISO = new ISO8583();
                    // ValidarInicio must run first: it drops everything before the first "I", and
                    // ValidaMensaje reads the type from the trimmed text.
                    mensaje = ValidarInicio(mensaje);
                    respuesta = objISO.ValidaMensaje(mensaje);

                    // For an echo ("0800"), the value from ValidaEcho is kept in eco, which is what
                    // gets returned: the replies of every echo in the block, in order. Only echoes
                    // produce a reply.
                    if (respuesta.Equals("0800"))
                    {
                        // ValidarMensaje also trims the tail after the last "1", which only the
                        // echo path does before ValidaEcho.
                        mensaje = ValidarMensaje(mensaje);
                        respuesta = objISO.ValidaEcho(mensaje);
                        eco = eco + respuesta;
                    }
                    else
                    {
                        // Requests and advices (0200, 0220, 0420) and their responses are parsed
                        // into an entMensaje, and any other type falls to the malformed-message
                        // log below.
                        if (respuesta.Equals("0200") || respuesta.Equals("0210") || respuesta.Equals("0220") || respuesta.Equals("0230")
                            || respuesta.Equals("0420") || respuesta.Equals("0430"))
                        {
                            objMensaje = objISO.ValidaISO(mensaje);
                            Traductor objTraductor = new Traductor();

                            if (respuesta.Equals("0210") || respuesta.Equals("0230") || respuesta.Equals("0430"))
                            {
                                objTraductor.GuardaTraductorResp(objMensaje);
                            }
                            else
                            {
                                objTraductor.GuardaTraductor(objMensaje);
                            }
                            respuesta = "";
                        }
                        else
                        {
                            LogAplicacion("Mensaje mal formado:" + mensaje);
                            respuesta = "";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Old log files of the month are removed before the error file is opened. The
                    // error file is named err, then year-month-day, then .xml, and a single-digit
                    // month or day is written as one digit.
                    LimpiarLog();
                    string datosErrorTrans = "err" + System.DateTime.Now.Year.ToString() + "-" + System.DateTime.Now.Month.ToString() + "-" + System.DateTime.Now.Day.ToString() + ".xml";
                    // File.AppendText creates the file if needed and appends to it, so several
                    // errors in one day share one file, each entry closed by a line of plus signs.
                    StreamWriter Logerr = File.AppendText(datosErrorTrans);
                    Logerr.WriteLine("Mensaje:" + System.DateTime.Now.Date.ToShortDateString() + " " + System.DateTime.Now.TimeOfDay.ToString() + " " + ex.ToString());
                    Logerr.WriteLine("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                    Logerr.Close();
                    // An echo reply already built is kept.
                }
            }
            return eco;
        }

        /// <summary>
        /// Handles a single message with the same routing as the loop in RecibirMensaje. It returns
        /// the echo reply for an 0800, or an empty string for every other type and on any
        /// exception.
        /// </summary>
        public string LeerDatos(string mensaje)
        {

            entMensaje objMensaje;
            string respuesta = string.Empty;
            // This line is outside the try, so a null mensaje throws to the caller here instead of
            // being logged.
            mensaje = mensaje.Replace(Environment.NewLine, string.Empty);
            try
            {
                ISO8583 objISO = new ISO8583();
                mensaje = ValidarInicio(mensaje);
                respuesta = objISO.ValidaMensaje(mensaje);

                if (respuesta.Equals("0800"))
                {
                    mensaje = ValidarMensaje(mensaje);
                    respuesta = objISO.ValidaEcho(mensaje);
                }
                else
                {
                    if (respuesta.Equals("0200") || respuesta.Equals("0210") || respuesta.Equals("0220") || respuesta.Equals("0230")
                        || respuesta.Equals("0420") || respuesta.Equals("0430"))
                    {
                        objMensaje = objISO.ValidaISO(mensaje);
                        Traductor objTraductor = new Traductor();

                        if (respuesta.Equals("0210") || respuesta.Equals("0230") || respuesta.Equals("0430"))
                        {
                            objTraductor.GuardaTraductorResp(objMensaje);
                        }
                        else
                        {
                            objTraductor.GuardaTraductor(objMensaje);
                        }
                        // Clearing respuesta makes LeerDatos return an empty string for stored
                        // messages, so only an echo yields a non-empty result.
                        respuesta = "";
                    }
                    else
                    {
                        LogAplicacion("Mensaje mal formado:" + mensaje);
                        respuesta = "";
                    }
                }
            }
            catch (Exception ex)
            {
                LimpiarLog();
                string datosErrorTrans = "err" + System.DateTime.Now.Year.ToString() + "-" + System.DateTime.Now.Month.ToString() + "-" + System.DateTime.Now.Day.ToString() + ".xml";
                StreamWriter Logerr = File.AppendText(datosErrorTrans);
                Logerr.WriteLine("Mensaje:" + System.DateTime.Now.Date.ToShortDateString() + " " + System.DateTime.Now.TimeOfDay.ToString() + " " + ex.ToString());
                Logerr.WriteLine("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                Logerr.Close();
                // respuesta holds only the message type here, which is no reply.
                return string.Empty;
            }
            return respuesta;
        }


        /// <summary>
        /// Builds the date as year, month, day with month and day padded to two digits; month 7 and
        /// day 5 give the year followed by "0705".
        /// </summary>
        private string CalcularFecha()
        {
            string mesActual = System.DateTime.Now.Month.ToString();
            if (mesActual.Length == 1)
            {
                mesActual = "0" + mesActual;
            }
            string diaActual = System.DateTime.Now.Day.ToString();
            if (diaActual.Length == 1)
            {
                diaActual = "0" + diaActual;
            }
            string fecha = System.DateTime.Now.Year.ToString() + mesActual + diaActual;
            return fecha;
        }

        /// <summary>
        /// Formats the time as hh:mm:ss with an AM or PM suffix, taking the hour from calcularHora.
        /// The suffix is PM when the long time string, upper-cased, contains a "P", so it depends
        /// on the current culture's time format.
        /// </summary>
        private string CalcularTiempo()
        {
            string hora = calcularHora();

            string minActual = System.DateTime.Now.Minute.ToString();
            if (minActual.Length == 1)
            {
                minActual = "0" + minActual;
            }
            string segActual = System.DateTime.Now.Second.ToString();
            if (segActual.Length == 1)
            {
                segActual = "0" + segActual;
            }
            string tiempo = System.DateTime.Now.ToLongTimeString();
            tiempo = tiempo.ToUpper();
            if (!tiempo.IndexOf("P").Equals(-1))
            {
                tiempo = hora + ":" + minActual + ":" + segActual + " PM";
            }
            else
            {
                tiempo = hora + ":" + minActual + ":" + segActual + " AM";
            }
            return tiempo;
        }

        /// <summary>
        /// Returns hour and minute only, as hh:mm, with the hour in the same 12-hour form from
        /// calcularHora.
        /// </summary>
        private string CalcularTiempoSMS()
        {
            string hora = calcularHora();
            string minActual = System.DateTime.Now.Minute.ToString();
            if (minActual.Length == 1)
            {
                minActual = "0" + minActual;
            }
            string segActual = System.DateTime.Now.Second.ToString();
            if (segActual.Length == 1)
            {
                segActual = "0" + segActual;
            }
            string tiempo = hora + ":" + minActual;
            return tiempo;
        }

        /// <summary>
        /// Turns the 24-hour clock hour into a two-digit 12-hour value: hours 0 to 9 get a leading
        /// zero, 13 to 23 map to 01 to 11, and 10, 11 and 12 pass unchanged. Hour 0 therefore gives
        /// "00" and hour 15 gives "03".
        /// </summary>
        public string calcularHora()
        {
            string horaActual = System.DateTime.Now.Hour.ToString();
            
            
            if (horaActual.Length == 1)
                horaActual = "0" + horaActual;
            else
                switch (horaActual)
                {
                    case "13":
                        horaActual = "01";
                        break;
                    case "14":
                        horaActual = "02";
                        break;
                    case "15":
                        horaActual = "03";
                        break;
                    case "16":
                        horaActual = "04";
                        break;
                    case "17":
                        horaActual = "05";
                        break;
                    case "18":
                        horaActual = "06";
                        break;
                    case "19":
                        horaActual = "07";
                        break;
                    case "20":
                        horaActual = "08";
                        break;
                    case "21":
                        horaActual = "09";
                        break;
                    case "22":
                        horaActual = "10";
                        break;
                    case "23":
                        horaActual = "11";
                        break;
                }

            return horaActual;
        }


        /// <summary>
        /// Appends the time of day and the given text to the daily file named app, then
        /// year-month-day unpadded like the error file, then .xml. LimpiarLog runs first to clear
        /// older files, and entries are separated by a line of plus signs.
        /// </summary>
        public void LogAplicacion(string datos)
        {
            LimpiarLog();
            string strFichero = "app" + System.DateTime.Now.Year.ToString() + "-" + System.DateTime.Now.Month.ToString() + "-" + System.DateTime.Now.Day.ToString() + ".xml";
            
            StreamWriter swTraductor = File.AppendText(strFichero);
            swTraductor.WriteLine(System.DateTime.Now.TimeOfDay.ToString() + ":   ");
            swTraductor.WriteLine(datos);
            swTraductor.WriteLine("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
            swTraductor.Close();
        }

        /// <summary>
        /// Deletes the app and err files of yesterday's month for day 1 up to the day before
        /// yesterday. If today is the 10th, dt is the 9th and the loop deletes days 1 to 8, keeping
        /// yesterday's and today's files. On the 1st, dt falls in the previous month and all its
        /// days but the last are deleted; on the 2nd the loop does not run.
        /// </summary>
        private void LimpiarLog()
        {
            DateTime dt = System.DateTime.Now.AddDays(-1);
            string ArchivosEliminar = "";
            for (int i = 1; i < dt.Day; i++)
            {
                // Every branch builds the same unpadded name, which matches the names that
                // LogAplicacion and the error handlers write.
                if (dt.Month.ToString().Length == 1)
                {
                    if (dt.Day.ToString().Length == 1)
                    {
                        ArchivosEliminar = "app" + dt.Year.ToString() + "-" + dt.Month.ToString() + "-" + i.ToString() + ".xml";
                    }
                    else
                    {
                        ArchivosEliminar = "app" + dt.Year.ToString() + "-" + dt.Month.ToString() + "-" + i.ToString() + ".xml";
                    }
                }
                else
                {
                    if (dt.Day.ToString().Length == 1)
                    {
                        ArchivosEliminar = "app" + dt.Year.ToString() + "-" + dt.Month.ToString() + "-" + i.ToString() + ".xml";
                    }
                    else
                    {
                        ArchivosEliminar = "app" + dt.Year.ToString() + "-" + dt.Month.ToString() + "-" + i.ToString() + ".xml";
                    }
                }
                // File.Delete does not throw when the file is absent, so days with no log are
                // passed over quietly.
                File.Delete(ArchivosEliminar);

                ArchivosEliminar = "err" + dt.Year.ToString() + "-" + dt.Month.ToString() + "-" + i.ToString() + ".xml";
                File.Delete(ArchivosEliminar);

            }
        }

        /// <summary>
        /// Cuts characters from the front until the text starts with "I", then from the back until
        /// it ends with "1"; for "xxI...1yy" this leaves "I...1". If either character is missing,
        /// the string shrinks to empty and Substring throws, which the caller's catch logs.
        /// </summary>
        private string ValidarMensaje(string mensaje)
        {
            int con = 0;
            mensaje = mensaje.Trim();
            while (con == 0)
            {
                if (mensaje.Substring(0, 1).Equals("I"))
                {
                    con = 1;
                }
                else
                {
                    mensaje = mensaje.Substring(1);
                }
            }
            con = 0;
            while (con == 0)
            {
                if (mensaje.Substring(mensaje.Length - 1).Equals("1"))
                {
                    con = 1;
                }
                else
                {
                    mensaje = mensaje.Substring(0, mensaje.Length - 1);
                }
            }
            return mensaje;
        }

        /// <summary>
        /// Does the same front trimming as ValidarMensaje without touching the end: leading
        /// characters are dropped until the first "I", and text with no "I" ends in an exception.
        /// </summary>
        private string ValidarInicio(string mensaje)
        {
            int con = 0;
            mensaje = mensaje.Trim();
            while (con == 0)
            {
                if (mensaje.Substring(0, 1).Equals("I"))
                {
                    con = 1;
                }
                else
                {
                    mensaje = mensaje.Substring(1);
                }
            }
            return mensaje;
        }
    }
}
