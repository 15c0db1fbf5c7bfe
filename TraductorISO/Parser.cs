/*
 * Splits a raw buffer into chunks that each start at "ISO" and run up to the next "ISO", keeping
 * only chunks longer than 100 characters. Text before the first "ISO" is dropped. On an error, the
 * exception is appended to a daily err file and the chunks found so far are returned.
 * LogAplicacion writes the same daily app file format as ISO8583.
 */
using System;
using System.Collections;
using System.IO;

namespace TraductorISO
{
    public class Parser
    {
        public ArrayList ParseMensaje(string mensaje)
        {
            ArrayList lvMensajes = new ArrayList();
            try
            {
                while (true)
                {
                    // Trace for "xxISO1ISO2": Isopos 2 leaves "SO1ISO2", Isopos2 is 3, the chunk
                    // is "I" + "SO1" = "ISO1", and the text becomes "ISO2". The next pass yields
                    // "ISO2", and the third finds no "ISO" and breaks.
                    int Isopos = mensaje.IndexOf("ISO");
                    mensaje = mensaje.Substring(Isopos + 1);
                    // Because the matched "I" was skipped, this search finds the next "ISO" rather
                    // than the current one. When none remains, the rest of the text becomes the
                    // chunk.
                    int Isopos2 = mensaje.IndexOf("ISO");
                    if (Isopos2 == -1)
                        Isopos2 = mensaje.Length;
                    if (Isopos == -1)
                        break;
                    string mensajeISO = "I" + mensaje.Substring(0, Isopos2);
                    // Chunks of 100 characters or fewer are discarded.
                    if (mensajeISO.Length > 100)
                    {
                        lvMensajes.Add(mensajeISO);
                    }
                    mensaje = mensaje.Substring(Isopos2);
                }
            }
            catch (Exception ex)
            {
                // The err file name uses the same unpadded year-month-day pattern as the app log.
                string StringFileRed = "err" + DateTime.Now.Year.ToString() + "-" + 
                    DateTime.Now.Month.ToString()+ "-" + DateTime.Now.Day.ToString() + ".xml";
                StreamWriter filered = File.AppendText( StringFileRed);
                filered.WriteLine("Mensaje:" + DateTime.Now.Date.ToShortDateString() + " " + 
                    DateTime.Now.TimeOfDay.ToString() + " " + ex.ToString());
                filered.WriteLine("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                filered.Close();
                return lvMensajes;
            }
            return lvMensajes;
        }


        public void LogAplicacion(string datos)
        {
            string StringFileRed = "app" + DateTime.Now.Year.ToString() + "-" +
                    DateTime.Now.Month.ToString() + "-" + DateTime.Now.Day.ToString() + ".xml";
            StreamWriter filered = File.AppendText(StringFileRed);
            filered.WriteLine(DateTime.Now.TimeOfDay + ":" + "   ");
            filered.WriteLine(datos);
            filered.WriteLine("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");

            filered.Close();
        }
	}
}
